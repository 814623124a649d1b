/*
 * Drives the main menu. On start it logs analytics events, saves the panel's anchored position,
 * starts background music and, on phones, requests an interstitial ad. UI buttons call
 * mainMenuClickEvents or helpClickEvents with a string event name. Each case plays the click
 * sound, then opens a screen, loads the loading scene, or hands off to PluginHandler for sharing
 * and leaderboards. Actions that need the network first check reachability and fall back to
 * showPoPup, which reuses a popup object found by name in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuUIEvents : MonoBehaviour {

    public GameObject MainMenuScreen;
    public GameObject MissionScreen;
    public GameObject LevelScreen;
    public GameObject PanelObj;
    public GameObject helpScreen;
    public GameObject SettingScreen;
    public List<Sprite> SoundSpriteList;
    public Button AudioButton;

    Vector3 panelPos;

    void Awake() {
        // With multi-touch off, Unity reports a single touch, so menu buttons only ever see one
        // finger at a time.
        Input.multiTouchEnabled = false;
    }

	void Start () {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("MainMenu", "Menu");
        FlurryBunch.GetInstance().LogEvent("GameState", dict);

        // A fresh dictionary is built for each event so the first event's key is not sent again
        // with the second.
        dict = new Dictionary<string,string>();
        dict.Add("Level", LevelManager.LevelNo.ToString());
        FlurryBunch.GetInstance().LogEvent("Game Level",dict);

        // Hides the platform activity indicator if one is running when the menu starts.
        Handheld.StopActivityIndicator();

        RectTransform panelrc = PanelObj.transform as RectTransform;
        // Stores the panel's starting anchored position in panelPos.
        panelPos = panelrc.anchoredPosition3D;

        SoundManager.PlayBGSound(0, 1.0f);
        // Interstitials are requested only on iOS and Android players. PluginHandler's handlers
        // show the ad once it is received, or show a Chartboost interstitial if the request fails.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            AdMob.requestInterstital("YOUR_ADMOB_ANDROID_INTERSTITIAL_ID", "YOUR_ADMOB_IOS_INTERSTITIAL_ID");
        }
    }

    /// <summary>
    /// Shows sprite 0 of SoundSpriteList when background sound is on and sprite 1 when it is off,
    /// so the list needs at least two entries.
    /// </summary>
    void setAudioUI() {
        if (SoundManager.isBGSound)
        {
            AudioButton.image.sprite = SoundSpriteList[0];
        }
        else
        {
            AudioButton.image.sprite = SoundSpriteList[1];
        }
    }
	
    /// <summary>
    /// Dispatches on the exact event-name string set on each button. A name that matches no case
    /// falls through the switch and does nothing.
    /// </summary>
    public void mainMenuClickEvents(string EventName) {
        switch (EventName)
        {
            case "Play":
                SoundManager.PlaySound(1, 1.0f);
                Application.LoadLevel("Loading");
                // dict is declared here but shares the whole switch block's scope, so later cases
                // assign it without redeclaring it; moving or deleting this declaration breaks
                // those cases.
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("GamePlay", "GamePlay");
                FlurryBunch.GetInstance().LogEvent("GameState", dict);
                break;

            case "Score":
                SoundManager.PlaySound(1, 1.0f);
                // Counts as online only when reachable over carrier data or a local network;
                // NotReachable shows the popup instead.
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    if (!PlayGameServices.isSignedIn())
                    {
                        // Setting LeaderBoardAction to 1 tells PluginHandler's sign-in success
                        // handler to open the leaderboard once authentication completes.
                        PluginHandler.LeaderBoardAction = 1;
                        PlayGameServices.authenticate();
                    }
                    else
                    {
                        PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID");
                    }
                    dict = new Dictionary<string, string>();
                    dict.Add("LeaderBoard", "Score");
                    FlurryBunch.GetInstance().LogEvent("GameEvent", dict);
                    dict = null;
                }
                else {
                    showPoPup();
                }
                
                print(EventName);
                break;

            case "Help":
                SoundManager.PlaySound(1, 1.0f);
                helpScreen.SetActive(true);

                dict = new Dictionary<string, string>();
                dict.Add("Help Screen", "Help");
                FlurryBunch.GetInstance().LogEvent("GameEvent", dict);
                dict = null;
                print(EventName);
                break;

            case "More Game":
                SoundManager.PlaySound(1, 1.0f);
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    Application.OpenURL("https://play.google.com/store/apps/developer?id=ixveVia+Lab");
                    dict = new Dictionary<string, string>();
                    dict.Add("More Game", "Games");
                    FlurryBunch.GetInstance().LogEvent("GameEvent", dict);
                    dict = null;
                }
                else
                {
                    showPoPup();
                }
                print(EventName);
                break;

            case "FaceBook":
                SoundManager.PlaySound(1, 1.0f);
                // shareText is declared in this case and reused by the Twitter and Google cases
                // through the shared switch scope.
                string shareText = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    PluginHandler.FaceBookShare(shareText);
                }
                else
                {
                    showPoPup();
                }
              
                print(EventName+"  ==========>");
                break;

            case "Twitter":
                SoundManager.PlaySound(1, 1.0f);
                shareText = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    PluginHandler.TwitterShare(shareText);
                }
                else
                {
                    showPoPup();
                }
                print(EventName);
                break;

            case "Google":
                SoundManager.PlaySound(1, 1.0f);
                shareText = "Destroy as many pots you want , works as a stress buster for me , Try it out!!!";
                if ((Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork))
                {
                    PluginHandler.GoogleShare(shareText);
                }
                else
                {
                    showPoPup();
                }
                print(EventName);
                break;

            case "Setting":
                SoundManager.PlaySound(1, 1.0f);
                SettingScreen.SetActive(true);
                print(EventName);
                break;

            case "Store":
                print(EventName);
                break;
        }
    }

    /// <summary>
    /// Only "Back" is handled; it hides the help screen that the "Help" case in mainMenuClickEvents
    /// opened.
    /// </summary>
    public void helpClickEvents(string EventName)
    {
        switch (EventName)
        {
            case "Back":
                SoundManager.PlaySound(1, 1.0f);
                helpScreen.SetActive(false);
                print(EventName);
                break;
        }
    }

    /// <summary>
    /// The scene must contain an object named "PoPup" whose first child carries PoPupEvents. The
    /// lookup is repeated on every call, and the child is activated before its message is set.
    /// </summary>
    void showPoPup()
    {
        GameObject go = GameObject.Find("PoPup");
        go.transform.GetChild(0).gameObject.SetActive(true);
        go.transform.GetChild(0).GetComponent<PoPupEvents>().setMessage("Internet Not Available !");
    }
}
