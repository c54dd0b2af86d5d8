/*
 * Wraps the Google Mobile Ads rewarded-video and interstitial APIs in a singleton that game code
 * calls to preload and show ads. Start initializes the SDK and takes the shared rewarded-video
 * instance, and RequestRewardBasedVideo depends on it having run. Two flags record whether a fresh
 * load is due, so repeated requests reuse a load already in flight, and showing an ad sets them
 * again. Caller callbacks sit in single slots that the SDK event handlers answer and then clear.
 * Premium users get success without any ad, and users with ads removed get no interstitials.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;





public class AdmobController : GenericSingletonClass<AdmobController>
{

    /// <summary>
    /// True until a rewarded load is issued. It is set back to true when an ad is shown or a load
    /// fails, so the next request starts a new load instead of waiting on the old one.
    /// </summary>
    bool isNewRewardedAdsRequestNeeded = true;
    /// <summary>
    /// Same role for interstitials. ShowPassableAds sets it to true even when nothing was loaded.
    /// </summary>
    bool isNewInterstitialAdsRequestNeeded = true;
    /// <summary>
    /// Guards StartListeningEvents, because rewardBasedVideo is a shared instance and adding the
    /// handlers twice would run each of them twice per event.
    /// </summary>
    bool isListeningRewardedEvents;

    public void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
        // RequestRewardBasedVideo calls LoadAd on this field without a null check, so Start must
        // run before any request.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
    }

    private void OnDestroy()
    {
        // Unhooks the rewarded handlers and destroys any interstitial so SDK events no longer
        // reach this component.
        RemoveListeningEvents();
    }

    #region ads actions
    /// <summary>
    /// Holds the callback passed to ShowRewardedAds. It is assigned with = so a new show replaces
    /// any earlier subscriber, and it is cleared after the first result so each caller hears back
    /// once.
    /// </summary>
    public event Action<bool> OnRewardedAdsReturns;

    /// <summary>
    /// Single pending load listener. A second request made before the load ends replaces the first
    /// listener, and the first is then never called.
    /// </summary>
    System.Action<bool> rewardedAdsLoadListener;

    RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitialBasedAds;

    /// <summary>
    /// False until Start has set rewardBasedVideo.
    /// </summary>
    public bool IsRewardedAdsLoaded
    {
        get
        {
            if (this.rewardBasedVideo != null)
            {
                return rewardBasedVideo.IsLoaded();
            }
            else return false;
        }
    }

    /// <summary>
    /// Turns false once the interstitial is closed, because the close handler destroys it and nulls
    /// the field.
    /// </summary>
    public bool IsPassableAdsLoaded
    {
        get
        {
            if (this.interstitialBasedAds != null)
            {
                return interstitialBasedAds.IsLoaded();
            }
            else return false;
        }
    }

    /// <summary>
    /// Calls loadListener with true at once if the user is premium or an earlier load has finished.
    /// Otherwise it parks the listener for the Loaded or FailedToLoad handler. For example, with
    /// two calls before any show, the first starts LoadAd and clears the flag. The second sees the
    /// flag false and either answers true immediately or replaces the parked listener.
    /// </summary>
    public void RequestRewardBasedVideo(Action<bool> loadListener)
    {
        Debug.LogFormat("RequestRewardBasedVideo IsPremiumUser {0} , isNewRewardedAdsRequestNeeded {1}", GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser, isNewRewardedAdsRequestNeeded);

        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            loadListener(true);
            return;
        }

        if (!isNewRewardedAdsRequestNeeded)
        {
            if (IsRewardedAdsLoaded) loadListener(true);
            else rewardedAdsLoadListener = loadListener;
            return;
        }

        rewardedAdsLoadListener = loadListener;


        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);

        // Stays false after a successful load, so later requests answer straight from
        // IsRewardedAdsLoaded.
        isNewRewardedAdsRequestNeeded = false;

        // Handlers are hooked on the first load only, and the guard flag turns later calls into
        // no-ops.
        StartListeningEvents();
        // Pairs with OnRewardedAdsLoadingFinished in the load handlers, which check the same
        // remote config flag.
        if (FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.ShowLoadingIndicatorWhileRewardedAdsLoading))
        {
            OnRewardedAdsLoadingWaiting();
        }
    }


    /// <summary>
    /// Builds a new interstitial only when ads are not removed and no request is still waiting to
    /// be shown. Nothing is reported back, so callers check IsPassableAdsLoaded.
    /// </summary>
    public void RequestInsterstitialAds()
    {
        Debug.LogFormat("RequestInsterstitialAds HasAdsRemoved {0} , isNewInterstitialAdsRequestNeeded {1}", FirebaseController.Instance.HasAdsRemoved, isNewInterstitialAdsRequestNeeded);

        if (FirebaseController.Instance.HasAdsRemoved)
        {
            return;
        }

        if (!isNewInterstitialAdsRequestNeeded)
        {
            return;
        }

        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        // Unhooks and destroys any previous interstitial so only one instance and one set of
        // handlers exist at a time.
        RemoveInterstitialBasedAdsListeners();
        interstitialBasedAds = new InterstitialAd(adUnitId);
        interstitialBasedAds.OnAdClosed += PassableBasedVideo_OnAdClosed;
        interstitialBasedAds.OnAdLoaded += InterstitialAds_Loaded;
        interstitialBasedAds.OnAdFailedToLoad += InsterstitialBasedAds_OnAdFailedToLoad;
        AdRequest request = new AdRequest.Builder().Build();
        interstitialBasedAds.LoadAd(request);
        isNewInterstitialAdsRequestNeeded = false;
    }




    /// <summary>
    /// Premium users get callback(true) with no ad. Otherwise the callback is answered by whichever
    /// of the Rewarded (true) or Closed (false) handlers fires first. When nothing is loaded it
    /// gets false right away, after OnNoRewardedAdsToShow carries a localized message.
    /// </summary>
    public void ShowRewardedAds(System.Action<bool> callback)
    {
        Debug.LogFormat("ShowRewardedAds IsPremiumUser {0} , IsRewardedAdsLoaded {1}", GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser, IsRewardedAdsLoaded);

        if (GenericSingletonClass<FirebaseController>.Instance.IsPremiumUser)
        {
            callback(true);
            return;
        }

        OnRewardedAdsReturns = callback;

        // Set before showing so the next RequestRewardBasedVideo loads a new ad, whether or not
        // one was available now.
        isNewRewardedAdsRequestNeeded = true;
        if (this.IsRewardedAdsLoaded)
        {
            this.rewardBasedVideo.Show();

        }
        else
        {
            OnNoRewardedAdsToShow(I2.Loc.LocalizationManager.GetTranslation("AdmobError_NoRewardedAdsAvaliable"));
            OnRewardedAdsReturns(false);
        }
    }

    /// <summary>
    /// Shows the interstitial if it is loaded and otherwise does nothing. In both cases the next
    /// RequestInsterstitialAds builds a fresh one.
    /// </summary>
    public void ShowPassableAds()
    {
        Debug.LogFormat("ShowPassableAds HasAdsRemoved {0} , IsPassableAdsLoaded {1}", FirebaseController.Instance.HasAdsRemoved, IsPassableAdsLoaded);

        if (FirebaseController.Instance.HasAdsRemoved)
        {
            return;
        }

        isNewInterstitialAdsRequestNeeded = true;
        if (this.IsPassableAdsLoaded)
        {
            this.interstitialBasedAds.Show();
        }


    }

    private void StartListeningEvents()
    {
        if (isListeningRewardedEvents) return;
        isListeningRewardedEvents = true;

        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// Clears the guard flag so StartListeningEvents can hook the handlers again.
    /// </summary>
    private void RemoveListeningEvents()
    {
        if (this.rewardBasedVideo != null)
        {
            this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
            this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
            this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
            this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
            this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
            this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
            this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
            isListeningRewardedEvents = false;
        }

        RemoveInterstitialBasedAdsListeners();
    }

    #region rewardedAds Callbacks


    /// <summary>
    /// These static events start with an empty handler so they can be raised without a null check.
    /// </summary>
    public static event Action<string> OnNoRewardedAdsToShow = delegate (string a) { };


    public static event Action OnRewardedAdsLoadingWaiting = delegate { };
    public static event Action<bool> OnRewardedAdsLoadingFinished = delegate (bool a) { };

    /// <summary>
    /// Answers and clears the parked load listener. isNewRewardedAdsRequestNeeded stays false, so
    /// later requests reuse the loaded ad.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");

        if (rewardedAdsLoadListener != null)
        {
            rewardedAdsLoadListener(true);
            rewardedAdsLoadListener = null;
        }
        if (FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.ShowLoadingIndicatorWhileRewardedAdsLoading))
        {
            OnRewardedAdsLoadingFinished(true);
        }
    }

    /// <summary>
    /// Sets the load flag again so the next request retries, then answers the parked listener with
    /// false.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);

        isNewRewardedAdsRequestNeeded = true;
        if (rewardedAdsLoadListener != null)
        {
            rewardedAdsLoadListener(false);
            rewardedAdsLoadListener = null;
        }
        if (FirebaseRemoteConfigController.Instance.GetRemoteValue(FirebaseRemoteConfigController.ConfigEnums.ShowLoadingIndicatorWhileRewardedAdsLoading))
        {
            OnRewardedAdsLoadingFinished(false);
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// If the reward was already granted, OnRewardedAdsReturns is null here and nothing is
    /// reported. Otherwise closing before the reward counts as no reward.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");

        if (OnRewardedAdsReturns != null)
        {
            OnRewardedAdsReturns(false);
            OnRewardedAdsReturns = null;
        }
    }

    /// <summary>
    /// Reports success and clears the callback so the later Closed event does not also report
    /// false. The reward type and amount are only logged.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        if (OnRewardedAdsReturns != null)
        {
            OnRewardedAdsReturns(true);
            OnRewardedAdsReturns = null;
        }

        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                            + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
    #region passable based ads callbacks


    void PassableBasedVideo_OnAdClosed(object sender, EventArgs e)
    {
        MonoBehaviour.print(
            "PassableBasedVideo_OnAdClosed event received");
        // Closing destroys the interstitial, so IsPassableAdsLoaded reads false until the next
        // request.
        RemoveInterstitialBasedAdsListeners();
    }

    /// <summary>
    /// Does nothing when no interstitial exists. Otherwise it unhooks, destroys and nulls it, which
    /// every new request and every close relies on.
    /// </summary>
    private void RemoveInterstitialBasedAdsListeners()
    {
        if (interstitialBasedAds != null)
        {
            interstitialBasedAds.OnAdClosed -= PassableBasedVideo_OnAdClosed;
            interstitialBasedAds.OnAdLoaded -= InterstitialAds_Loaded;
            interstitialBasedAds.OnAdFailedToLoad -= InsterstitialBasedAds_OnAdFailedToLoad;
            interstitialBasedAds.Destroy();
            interstitialBasedAds = null;
        }
    }

    private void InterstitialAds_Loaded(object sender, EventArgs e)
    {
        Debug.Log("InterstitialAds_Loaded");


    }

    private void InsterstitialBasedAds_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("InsterstitialBasedAds_OnAdFailedToLoad");
    }
    #endregion


    #endregion


}
