/*
 * Turns touch or mouse swipes into slices during play. This class has no Update, so swipeUpdate
 * does nothing until other code calls it. It places a trail object under the pointer, raycasts
 * from the camera, and sorts hits by tag and name: the magic pot and power-ups act at once, bombs
 * explode, and other food is queued in hitObjList. checkCollisionDetection then scores and
 * disables the queued pots and clears the list. resetList clears the queue when a swipe ends or
 * the mouse stops. Mobile builds follow the first touch's phase; other platforms use the left
 * mouse button with distance thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeController : MonoBehaviour {

    public GameObject TrailPrefab;
    public Camera gameCamera;
    public GameObject cutEffectPrefab;
    public GameObject powerEffectPref;
    /// <summary>
    /// Holds pots hit during the current swipe that are waiting to be sliced; the same pot can be
    /// added more than once.
    /// </summary>
    public List<GameObject> hitObjList;
    private Vector3 lastPos;
    private float startTime;
    bool isSwipe;
    bool isMove;
    private GameObject TrailObj;
    GameObject hitObj;
    /// <summary>
    /// Counts every pot sliced by checkCollisionDetection; this class only increments it.
    /// </summary>
    public int TotalPots;
    public GameObject CutMarkPrefab;
    List<GameObject> EffectList;
    public GameObject ExplosionPrefab;

    void Start() {
        isSwipe = false;
        isMove = false;
        hitObjList = new List<GameObject>();
        EffectList = new List<GameObject>();
    }
	
    public void swipeUpdate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch drives the swipe; any further fingers are ignored.
                Touch touch = Input.touches[0];
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // The depth passed is the negated camera z minus 23. For example, a camera
                        // at z = -10 gives 10 - 23 = -13 as the distance for ScreenToWorldPoint.
                        Vector3 Touch_Pos = gameCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -gameCamera.transform.position.z - 23.0f));

                        TrailObj = Instantiate(TrailPrefab) as GameObject;
                        TrailObj.transform.position = Touch_Pos;
                        print("New touch detected at position " +  touch.position+" , index "+touch.deltaPosition);
                        break;

                    case TouchPhase.Moved:
                        // Unlike the mouse branch, every Moved frame raycasts with no minimum
                        // distance. RaycastAll, limited to 50 units, hits every collider along the
                        // ray, not just the nearest.
                        TrailObj.transform.position = gameCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -gameCamera.transform.position.z - 23.0f));

                        Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit[] hits =Physics.RaycastAll(ray, 50.0f);
                        for (int i = 0; i < hits.Length; i++)
                        {
                            GameObject hitObj = hits[i].collider.gameObject;
                            // Hits are dispatched by tag and then by GameObject name, so renaming
                            // an instance changes which branch runs. Any food name other than the
                            // three listed is queued for slicing.
                            if (hitObj.tag == "food")
                            {
                                if (hitObj.name == "Magic Pot")
                                {
                                    hitObj.GetComponent<PizzaController>().swipePizza();
                                }
                                else if (hitObj.name == "turtle")
                                {
                                    // A power-up is consumed on contact: the effect disables it,
                                    // FoodSpawner on this same object applies the power, and a
                                    // LevelManager flag records it.
                                    powerUpEffect(hitObj);
                                    gameObject.GetComponent<FoodSpawner>().slowMotionPower();
                                    LevelManager.IsSlowPowerActive = true;
                                }
                                else if (hitObj.name == "stopwatch")
                                {
                                    powerUpEffect(hitObj);
                                    gameObject.GetComponent<FoodSpawner>().stopMovingFood();
                                    LevelManager.IsStopPowerActive = true;
                                }
                                else
                                {
                                    hitObjList.Add(hitObj);
                                }
                                
                            }
                            else if (hitObj.tag == "bomb")
                            {
                                bombExplosion(hitObj);
                            }

                        }

                        // On touch, queued pots are sliced in the same frame they are hit.
                        if (hitObjList.Count > 0)
                        {
                            checkCollisionDetection();
                        } 
                        break;

                    case TouchPhase.Stationary:
                        break;

                    // Ended and Canceled are handled identically: the trail is destroyed and any
                    // unsliced queue is dropped.
                    case TouchPhase.Ended:
                        isSwipe = false;
                        isMove = false;
                        Destroy(TrailObj);
                        resetList();
                        break;

                    case TouchPhase.Canceled:
                        isSwipe = false;
                        isMove = false;
                        Destroy(TrailObj);
                        resetList();
                        break;
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {

                Vector3 Touch_Pos  = gameCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -gameCamera.transform.position.z - 23.0f));   
                TrailObj = Instantiate(TrailPrefab) as GameObject;
                TrailObj.transform.position = Touch_Pos;
                isSwipe = true;
                // lastPos is the reference point for the movement thresholds below. It moves only
                // when a slice check passes or the mouse stays still.
                lastPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0) && isSwipe)
            {
                TrailObj.transform.position = gameCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -gameCamera.transform.position.z - 23.0f));

                // The distance is measured in screen pixels between the pointer this frame and
                // lastPos.
                float movedDistance = Vector3.Distance(lastPos, Input.mousePosition);
                
                // A raycast runs only after at least 5 pixels of movement from lastPos, and a
                // single Raycast returns only the nearest collider.
                if (movedDistance >= 5.0f)
                {
                    Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
                   
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        GameObject hitObj = hit.collider.gameObject;
                        if (hitObj.tag == "food")
                        {
                            if (hitObj.name == "Magic Pot")
                            {
                                hitObj.GetComponent<PizzaController>().swipePizza();
                            }
                            else if (hitObj.name == "turtle")
                            {
                                powerUpEffect(hitObj);
                                gameObject.GetComponent<FoodSpawner>().slowMotionPower();
                                LevelManager.IsSlowPowerActive = true;
                            }
                            else if (hitObj.name == "stopwatch")
                            {
                                powerUpEffect(hitObj);
                                gameObject.GetComponent<FoodSpawner>().stopMovingFood();
                                LevelManager.IsStopPowerActive = true;
                            }
                            else
                            {
                                hitObjList.Add(hitObj);
                            }
                        }
                        else if (hitObj.tag == "bomb")
                        {
                            bombExplosion(hitObj);
                        }
                    }
                }
                // isMove becomes true once the pointer is more than 40 pixels from lastPos and
                // stays true until the button is released. For example, dragging 30 pixels queues
                // hits but slices nothing, because lastPos is not updated. At 41 pixels, isMove is
                // set, lastPos moves and the queued pots are sliced.
                if (movedDistance > 40.0f && !isMove)
                {
                    isMove = true;
                }
                if (isMove && movedDistance >= 5.0f)
                {
                    lastPos = Input.mousePosition;
                    if (hitObjList.Count > 0)
                    {
                        checkCollisionDetection();
                    }
                }
                else if (movedDistance == 0.0f)
                {
                    resetList();
                    lastPos = Input.mousePosition;
                }
            }
            else if (Input.GetMouseButtonUp(0) && isSwipe)
            {
                isSwipe = false;
                isMove = false;
                Destroy(TrailObj);
                resetList();
            }
        }
    }
    void gameOver()
    {
       
    }


    /// <summary>
    /// Null entries and pots already disabled are skipped, so a pot queued twice is scored only
    /// once. Each slice adds 1 to TotalPots and adds the pot's DestroyFood.SlicePoints to the score
    /// through MainClass on this object.
    /// </summary>
    private void checkCollisionDetection()
    {
        for (int i = 0; i < hitObjList.Count; i++)
        {
            if (hitObjList[i] != null)
            {
                if (hitObjList[i].activeSelf)
                {
                    TotalPots++;
                    hitObjList[i].GetComponent<DestroyFood>().isSliced = true;
                    GetComponent<MainClass>().setGameScore(hitObjList[i].GetComponent<DestroyFood>().SlicePoints);
                    GameObject go = Instantiate(CutMarkPrefab) as GameObject;
                    go.transform.position = hitObjList[i].transform.position;
                    // Explode is broadcast to the pot and its children before the pot is
                    // deactivated.
                    hitObjList[i].BroadcastMessage("Explode");
                    hitObjList[i].SetActive(false);
                    SoundManager.PlaySound(2, 1.0f);
                }
            }
        }
        resetList();
    }

    private void powerUpEffect( GameObject hitObj)
    {
        SoundManager.PlaySound(2, 1.0f);
        GameObject go = Instantiate(powerEffectPref) as GameObject;
        go.transform.position = hitObj.transform.position;
        hitObj.SetActive(false);
        // The power effect instance is destroyed half a second after it is spawned.
        GameObject.Destroy( go, 0.5f);
    }

    /// <summary>
    /// Without an active shield, a bomb ends the run: play goes idle now, lives drop to 0 with the
    /// matching life image, and delayInGameOver switches to GameOver one second later via Invoke.
    /// The explosion appears and the bomb is disabled whether or not the shield is on.
    /// </summary>
    private void bombExplosion( GameObject bombObj)
    {
        print("LevelManager.IsShieldPowerActive SwipeController =======>" +LevelManager.IsShieldPowerActive);
        SoundManager.PlaySound(3, 1.0f);
        if (!LevelManager.IsShieldPowerActive)
        {
            MainClass.gPlayState = MainClass.GamePlayState.GameIdle;
            Invoke("delayInGameOver", 1.0f);
            MainClass.PlayerLive = 0;
            // LifeImages is indexed by PlayerLive, so index 0 must exist.
            GetComponent<InGameUI>().LifeImgae.sprite = GetComponent<InGameUI>().LifeImages[MainClass.PlayerLive];

        }
        GameObject go = Instantiate(ExplosionPrefab) as GameObject;
        go.transform.position = bombObj.transform.position;
        bombObj.SetActive(false);
    }

    private void delayInGameOver()
    {
        MainClass.gPlayState = MainClass.GamePlayState.GameOver;
    }

    /// <summary>
    /// The list is replaced only when it has entries; an empty list is left as it is.
    /// </summary>
    private void resetList() {
        if (hitObjList.Count > 0)
        {
            hitObjList.Clear();
            hitObjList = null;
            hitObjList = new List<GameObject>();
        }
    }
}
