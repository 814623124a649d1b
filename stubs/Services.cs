// Stand-ins for the game's ad, sign-in, share and analytics SDKs (not the SDKs themselves): each
// prints what the game asked for and answers from Application.internetReachability.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every call here finishes synchronously: the events it raises fire before it returns, and success
/// or failure is read from Network.Online at that moment. State is kept in static fields: the
/// Chartboost cache, the Play Games sign-in and best scores, and the Twitter login. Chartboost
/// shows only a location cached earlier and removes it once shown, so each display needs a new
/// cacheInterstitial made while online.
/// </summary>
static class Network
{
    public static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum CBImpressionError { InternetUnavailable, NoAdFound }

    /// <summary>Caches an interstitial per location when online; showing one uses the cache up.</summary>
    public static class Chartboost
    {
        internal static HashSet<CBLocation> cached = new HashSet<CBLocation>();
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;

        public static void cacheInterstitial(CBLocation location)
        {
            if (!Network.Online)
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.InternetUnavailable);
                return;
            }
            cached.Add(location);
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!cached.Contains(location))
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            bool show = shouldDisplayInterstitial == null || shouldDisplayInterstitial.GetInvocationList().All(h => ((Func<CBLocation, bool>)h)(location));
            if (!show) return;
            cached.Remove(location);
            Debug.Log("[Chartboost] interstitial shown at " + location);
            if (didDisplayInterstitial != null) didDisplayInterstitial(location);
        }
    }
}

public enum AdMobBanner { BANNER }

public enum AdMobLocation { TOP_CENTER }

public static class AdMob
{
    public static event Action receivedAdEvent;
    public static event Action<string> failedToReceiveAdEvent;
    public static event Action interstitialReceivedAdEvent;
    public static event Action<string> interstitialFailedToReceiveAdEvent;

    public static void createBanner(string androidId, string iosId, AdMobBanner type, AdMobLocation location)
    {
        Debug.Log("[AdMob] banner " + type + " at " + location);
        if (Network.Online) { if (receivedAdEvent != null) receivedAdEvent(); }
        else if (failedToReceiveAdEvent != null) failedToReceiveAdEvent("network unavailable");
    }
    public static void destroyBanner() { Debug.Log("[AdMob] banner removed"); }

    public static void requestInterstital(string androidId, string iosId)
    {
        if (Network.Online) { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
        else if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent("network unavailable");
    }
    public static void displayInterstital() { Debug.Log("[AdMob] interstitial shown"); }
}

/// <summary>A video is available when online and configured; it is a blank placeholder that
/// finishes at once.</summary>
public static class AdColony
{
    internal static string[] zones;
    public static Action<bool, string> OnAdAvailabilityChange;
    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<bool, string, int> OnV4VCResult;

    public static void Configure(string version, string appId, string[] zoneIds) { zones = zoneIds; }
    public static bool IsVideoAvailable() { return Network.Online && zones != null && zones.Length > 0; }
    public static bool IsVideoAvailable(string zoneId) { return Network.Online && zones != null && zones.Contains(zoneId); }
    public static bool IsV4VCAvailable() { return IsVideoAvailable(); }
    public static bool IsV4VCAvailable(string zoneId) { return IsVideoAvailable(zoneId); }

    /// <summary>
    /// The popup argument is ignored. The started, finished and reward callbacks all run before
    /// this returns, and the reward reports success, the first configured zone and an amount of 1.
    /// The real AdColony plays the video over time and calls back afterwards.
    /// </summary>
    public static bool ShowV4VC(bool popup)
    {
        if (!IsV4VCAvailable()) return false;
        if (OnVideoStarted != null) OnVideoStarted();
        Debug.Log("[AdColony] video played in zone " + zones[0]);
        if (OnVideoFinished != null) OnVideoFinished(true);
        if (OnV4VCResult != null) OnV4VCResult(true, zones[0], 1);
        return true;
    }
}

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action<string> authenticationFailedEvent;

    internal static void Authenticated(bool success)
    {
        if (success) { if (authenticationSucceededEvent != null) authenticationSucceededEvent("local player"); }
        else if (authenticationFailedEvent != null) authenticationFailedEvent("network unavailable");
    }
}

/// <summary>Signs a local player in when online and keeps the best score per leaderboard.</summary>
public static class PlayGameServices
{
    internal static bool signedIn;
    internal static Dictionary<string, long> scores = new Dictionary<string, long>();

    public static void enableDebugLog(bool enabled) { }
    public static bool isSignedIn() { return signedIn; }
    public static void authenticate()
    {
        signedIn = Network.Online;
        GPGManager.Authenticated(signedIn);
    }

    public static void submitScore(string leaderboardId, long score)
    {
        if (!signedIn) return;
        scores.TryGetValue(leaderboardId, out long best);
        scores[leaderboardId] = Math.Max(best, score);
    }

    public static void showLeaderboard(string leaderboardId)
    {
        if (!signedIn) return;
        Debug.Log("[leaderboard] " + leaderboardId + ": " + (scores.ContainsKey(leaderboardId) ? "local player " + scores[leaderboardId] : "no scores"));
    }

    public static void showShareDialog(string text, string link) { Debug.Log("[Google+ share] " + text + " " + link); }
}

public static class FacebookCombo
{
    public static void init() { }
    public static void showFacebookShareDialog(Dictionary<string, object> fields)
    {
        Debug.Log("[Facebook share] " + string.Join(", ", fields.Select(f => f.Key + ": " + f.Value)));
    }
}

/// <summary>Logged out until showLoginDialog signs the local user in.</summary>
public static class TwitterCombo
{
    internal static bool loggedIn;

    public static void init(string consumerKey, string consumerSecret) { }
    public static bool isLoggedIn() { return loggedIn; }
    public static void showLoginDialog()
    {
        loggedIn = true;
        Debug.Log("[Twitter] signed in");
    }
    public static void postStatusUpdate(string status) { Debug.Log("[Twitter post] " + status); }
}

public class FlurryBunch
{
    static readonly FlurryBunch instance = new FlurryBunch();
    public static FlurryBunch GetInstance() { return instance; }
    public void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)));
    }
}
