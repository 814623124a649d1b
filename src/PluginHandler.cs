/*
 * Sets up the social, leaderboard and ad SDKs at start and routes their callbacks. Start
 * initialises sharing, begins Play Games sign-in, configures AdColony and its delegates, resets
 * LeaderBoardAction and caches a Chartboost interstitial. OnEnable and OnDisable add and remove
 * the event-based handlers in matching pairs. LeaderBoardAction is a static flag that other
 * classes set before calling authenticate; the sign-in success handler reads it to open the
 * leaderboard or submit MainClass.GameScore. The static share methods are called directly by menu
 * code and log each share to analytics.
 */
using UnityEngine;
using ChartboostSDK;
using System.Collections.Generic;

public class PluginHandler : MonoBehaviour {

    /// <summary>
    /// 0 means nothing pending, 1 means show the leaderboard after sign-in, 2 means submit the
    /// score after sign-in; Start resets it to 0.
    /// </summary>
    public static int LeaderBoardAction;

	// Use this for initialization
	void Start () {
        FacebookCombo.init();
        TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

        PlayGameServices.enableDebugLog(true);
        // Sign-in starts at once. Its result arrives through the GPGManager events subscribed in
        // OnEnable, which Unity runs before Start, so the handlers are already attached.
        PlayGameServices.authenticate();

        AdColony.Configure("1.0", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID" });
        // These AdColony callbacks are assigned rather than subscribed, so each assignment
        // replaces whatever handler was set before.
        AdColony.OnAdAvailabilityChange = this.OnAdAvailabilityChange;
        AdColony.OnVideoStarted = this.OnVideoStarted;
        AdColony.OnVideoFinished = this.OnVideoFinished;
        AdColony.OnV4VCResult = this.OnV4VCResult;

        LeaderBoardAction = 0;

        // Pre-loads an interstitial at the default location so interstitialFailedToReceiveAdEvent
        // can show it without waiting.
        Chartboost.cacheInterstitial(CBLocation.Default);
	}

    void OnEnable()
    {
        // Each += here has a matching -= in OnDisable, so disabling the object stops these
        // handlers and re-enabling it does not add duplicates.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        AdMob.receivedAdEvent += receivedAdEvent;
        AdMob.failedToReceiveAdEvent += failedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;

        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;

    }
    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        AdMob.receivedAdEvent -= receivedAdEvent;
        AdMob.failedToReceiveAdEvent -= failedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;

        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
    }

    #region Chartboost callbacks
  
    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("Unity didFailToLoadInterstitial: {0} at location {1}", error, location));
    }
    void didCacheInterstitial(CBLocation location)
    {
        
        Debug.Log("Unity didCacheInterstitial: " + location);
    }
    /// <summary>
    /// Returning true lets every interstitial Chartboost has loaded be shown.
    /// </summary>
    bool shouldDisplayInterstitial(CBLocation location)
    {
        Debug.Log("unity shouldDisplayInterstitial: " + location);
        return true;
    }
    void didDisplayInterstitial(CBLocation location)
    {
        Debug.Log("unity didDisplayInterstitial: " + location);
    }
    #endregion

    void authenticationSucceededEvent( string param )
    {
        Debug.Log( "Unity authenticationSucceededEvent: " + param );

        // Reads the intent set before authenticate: 1 opens the leaderboard, 2 submits the current
        // score, and any other value only logs.
        if(LeaderBoardAction == 1)
        {
            PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID");
        }
        else if( LeaderBoardAction == 2)
        {
            PlayGameServices.submitScore("YOUR_LEADERBOARD_ID",MainClass.GameScore);
        }
    }

    void authenticationFailedEvent( string error )
    {
        Debug.Log( "Unity authenticationFailedEvent: " + error );
    }

    void OnVideoStarted()
    {
        // bgSoundOnPause receives 1 when a video starts and 0 when it finishes, bracketing
        // playback.
        SoundManager.bgSoundOnPause(1);
        Debug.Log("On Video Started");
    }

    void OnVideoFinished(bool adWasShown)
    {
        SoundManager.bgSoundOnPause(0);
        Debug.Log("On Video Finished, and Ad was shown: " + adWasShown);
        // A shown video grants the reward through InGameUI on the object named ScriptsHolder;
        // otherwise the shared popup reports that no video is available.
        if (adWasShown)
        {
            GameObject go = GameObject.Find("ScriptsHolder");
            go.GetComponent<InGameUI>().getRewardOnVideo();

        }
        else
        {
            GameObject go = GameObject.Find("PoPup");
            go.transform.GetChild(0).gameObject.SetActive(true);
            go.transform.GetChild(0).GetComponent<PoPupEvents>().setMessage("Video Not Available Try Again Later !");
             
        }
    }

    void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
        }
    }

    void OnAdAvailabilityChange(bool avail, string zoneId)
    {
        Debug.Log("Ad Availability Changed to available=" + avail + " In zone: " + zoneId);
    }


    void receivedAdEvent()
    {
        Debug.Log("Unity receivedAdEvent");
    }


    void failedToReceiveAdEvent(string error)
    {
        Debug.Log("Unity failedToReceiveAdEvent: " + error);
    }


    void interstitialReceivedAdEvent()
    {
        Debug.Log("Unity interstitialReceivedAdEvent");
        // The AdMob interstitial is displayed as soon as it loads, so the request made in
        // MenuUIEvents.Start results in it being shown.
        AdMob.displayInterstital();
    }


    void interstitialFailedToReceiveAdEvent(string error)
    {
        Debug.Log("Unity interstitialFailedToReceiveAdEvent: " + error);
        // On AdMob failure, the Chartboost interstitial cached in Start is shown instead.
        Chartboost.showInterstitial(CBLocation.Default);
    }

    /// <summary>
    /// Stores the text in TwitterEventListener.ShareText and uses it as the dialog description. The
    /// analytics event is logged when the dialog is requested, not when the post completes.
    /// </summary>
    public static void FaceBookShare(string shareText)
    {
        TwitterEventListener.ShareText = shareText;
        var dictionary = new Dictionary<string, object>
        {
            { "link", "https://play.google.com/store/apps/details?id=com.ixvevia.hurrypotter" } ,
            { "name", "Hurry Potter" },
            { "picture", "http://dmobilab.example/img/games/icon_HurryPotter.png" },
            { "caption", @" " },
            { "description", TwitterEventListener.ShareText }
        };
        FacebookCombo.showFacebookShareDialog(dictionary);

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("FaceBook", "FaceBook Share");
        FlurryBunch.GetInstance().LogEvent("Social Share", dict);
    }

    public static void TwitterShare(string shareText)
    {
        // The store link is appended to the text, and the combined string stays in
        // TwitterEventListener.ShareText whether or not a post is made on this call.
        TwitterEventListener.ShareText = shareText + "\nhttps://play.google.com/store/apps/details?id=com.ixvevia.hurrypotter";
        if (TwitterCombo.isLoggedIn())
        {
            TwitterCombo.postStatusUpdate(TwitterEventListener.ShareText);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Twitter", "Twitter Share");
            FlurryBunch.GetInstance().LogEvent("Social Share", dict);
        }
        else
        {
            // When not logged in, only the login dialog is shown; no status is posted and no
            // analytics event is logged on this call.
            TwitterCombo.showLoginDialog();
        }
    }

    public static void GoogleShare(string shareText)
    {
        // Google sharing has no login check and logs its analytics event right after opening the
        // dialog.
        PlayGameServices.showShareDialog(shareText, "https://play.google.com/store/apps/details?id=com.ixvevia.hurrypotter");
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Google+", "Google+ Share");
        FlurryBunch.GetInstance().LogEvent("Social Share", dict);
    }
}
