/*
 * Controls one spawned pot. The first swipe freezes it and starts a tap count. Taps that alternate
 * between the pot and its border raise the count, and four seconds later the pot explodes for
 * SlicePoints times the count. A pot that leaves view unswiped costs a life, and any play state
 * other than GamePlay destroys it.
 */
using UnityEngine;

public class PizzaController : MonoBehaviour {
	public Camera gameCamera;
	public GameObject scriptHolder;
	public int SlicePoints;
	public GameObject TextPrefab;
	bool istap;
	int tapcount;
	float startTime;
	public GameObject effectPrefab;
	/// <summary>
	/// Rotation endpoints for the wobble of a swiped pot.
	/// </summary>
	Vector3 from;

	Vector3 to;
	GameObject textObj;
	void Start()
	{
		from = new Vector3(-90,0,0);
		to = new Vector3(-135,-45,0);
	}
	public void swipePizza()
	{
		startTime = Time.time;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		transform.FindChild("boarder").gameObject.SetActive(true);
		// Sets istap so that the next counted tap must land on the border.
		istap = true;
		tapcount ++;
		tag = "disable";
		textObj = Instantiate(TextPrefab) as GameObject;
		float offsetY = 2;
		Vector3 pos = transform.position;
		// The count label is placed above the pot, or below it when the pot is at y 1 or higher.
		if(pos.y >= 1)
		{
			offsetY = -1;
		}
		textObj.transform.position = new Vector3(pos.x,pos.y + offsetY,pos.z);
		SoundManager.PlaySound(2 , 1.0f);
	}
	public void stopMotion()
	{
		// Pushes the explosion deadline 5 s later.
		startTime += 5;
	}
	float t;
	void Update () {
		
		switch(MainClass.gPlayState)
		{
		case MainClass.GamePlayState.GamePlay :
			break;
		default :
			Destroy(gameObject);
			return;
		}
		if(Time.time > (startTime + 4))
		{
			// Only swiped pots, which have gravity turned off, explode; they score SlicePoints
			// times taps, so 10 times 3 gives 30.
			if(!rigidbody.useGravity)
			{
				startTime = Time.time + 10;
				Destroy(textObj);
				scriptHolder.GetComponent<MainClass>().setGameScore(SlicePoints * tapcount);
				Destroy(transform.FindChild("boarder").gameObject);
				transform.eulerAngles = from;
				BroadcastMessage("Explode");
				GameObject obj = Instantiate(effectPrefab) as GameObject;
				obj.transform.position = transform.position;
				Destroy(gameObject);
			}
		}

		if(tapcount > 0)
		{
			// PingPong at half speed swings the pot between the two rotations, taking 2 s each
			// way.
			t = Mathf.PingPong(Time.time * 0.5f, 1.0f);
			transform.eulerAngles =  Vector3.Lerp(from, to, t);
			if(Input.GetMouseButton(0))
			{
				Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray , out hit))
				{
					// The pot sets istap and the border clears it and adds a tap, so holding on
					// one spot adds at most one tap.
					if(hit.collider.name == "Magic Pot" && !istap)
					{
						istap = true;
						print("collision with pizza");
					}
					else if(hit.collider.name == "boarder" && istap)
					{
						istap = false;
						tapcount ++;
						SoundManager.PlaySound(2 , 1.0f);
						print("collision with boarder");
					}
				}
				if(textObj != null)
				{
					textObj.GetComponent<TextMesh>().text = tapcount.ToString();
				}
			}
		}
	}

	void OnBecameInvisible()
	{
		Destroy(textObj);
		Destroy(gameObject);
		// Only a pot never swiped costs a life and refreshes the lives sprite.
		if(tapcount <= 0)
		{
			MainClass.PlayerLive --;
			if(scriptHolder != null)
			{
				scriptHolder.GetComponent<InGameUI>().setLifes();
			}
		}
	}
}
