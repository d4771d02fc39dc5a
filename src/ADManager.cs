/*
 * Wraps three rewarded-video ad networks behind one ShowAd call. The constructor initializes each
 * SDK and subscribes its completion events. ShowAd plays an ad from the first network that reports
 * one ready and stores the caller's callback. Each network's completion handler then goes through
 * AdCallBack, which reports whether the reward was earned and clears the stored callback. Only one
 * callback is held at a time, so a second ShowAd replaces a pending one.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
public class ADManager
{
    public static ADManager Instance;
    const string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
    const string VUNGLE_ID = "YOUR_VUNGLE_APP_ID";
    private string vunglePlacement = "COIN-1533353";
    const string ONE_WAYVIDEO_ID_AN = "YOUR_ONEWAY_PUBLISH_ID";
    const string ONE_WAYVIDEO_ID_IOS = "YOUR_ONEWAY_PUBLISH_ID";

    private Action<bool> show_ad_callback;
    public ADManager()
    {
        // The constructor publishes itself as the static Instance, so the most recently
        // constructed ADManager is the one reached from elsewhere.
        Instance = this;
        Advertisement.Initialize(UNITY_ADS_GAME_ID);

        Debug.Log("U");
        OneWaySDK.configure(ONE_WAYVIDEO_ID_IOS, ONE_WAYVIDEO_ID_AN);
        // The OneWay handlers are attached before its rewarded ad is initialized, and the Vungle
        // handlers before its placement is loaded.
        OneHandler();
        OneWaySDK.initRewardedAd();
        Debug.Log("O");

        Vungle.init(VUNGLE_ID);
        VungleHandler();
        Vungle.loadAd(vunglePlacement);
        Debug.Log("V");
    }
    /// <summary>
    /// Invokes the pending callback once and then nulls it, so a later or duplicate completion
    /// event from any network does nothing; with no pending callback nothing happens.
    /// </summary>
    void AdCallBack(bool CanReward)
    {
        if (show_ad_callback != null)
        {
            show_ad_callback(CanReward);
            show_ad_callback = null;
        }
    }
    /// <summary>
    /// Tries OneWay, then Vungle, then Unity Ads, in that order. Returns true when an ad was
    /// started; returns false when none was ready, and in that case the callback is neither stored
    /// nor called.
    /// </summary>
    public bool ShowAd(Action<bool> callback)
    {
        if (OneWaySDK.isRewardedAdReady() == true)
        {
            OneWaySDK.showRewardedAd("default");
            show_ad_callback = callback;
            return true;
        }
        else if (Vungle.isAdvertAvailable(vunglePlacement) == true)
        {
            Vungle.playAd(vunglePlacement);
            show_ad_callback = callback;
            return true;
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = UnityHandler };
            Advertisement.Show("rewardedVideo", options);
            show_ad_callback = callback;
            return true;
        }
        else
        {
            return false;
        }
    }
    void UnityHandler(ShowResult result)
    {
        // Only Finished counts as rewarded; Skipped, Failed and any other result pass false.
        bool right_behavior = false;
        switch (result)
        {
            case ShowResult.Finished:
                right_behavior = true;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
        AdCallBack(right_behavior);
    }
    void VungleHandler()
    {

        Vungle.onAdStartedEvent += (placementID) =>
        {
            // Ad started.
        };

        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            // The Vungle reward flag comes straight from args.IsCompletedView.
            AdCallBack(args.IsCompletedView);
        };
        Vungle.adPlayableEvent += (placementID, adPlayable) =>
        {
            // Called when the status of an ad changes.
        };
        Vungle.onInitializeEvent += () =>
        {
            // Called when an SDK instance has completed initialization.
        };
    }
    void OneHandler()
    {
        OneWaySDK.onRewardedAdCloseEvent += (string tag, string state) =>
        {
            // A OneWay close is reported as rewarded whatever the tag and state are.
            AdCallBack(true);
        };
        OneWaySDK.onRewardedAdReadyEvent += () =>
        {
        };
        OneWaySDK.onRewardedAdShowEvent += (string tag) =>
        {
        };
        OneWaySDK.onRewardedAdClickEvent += (string tag) =>
        {
        };
        OneWaySDK.onOneWaySDKDidErrorEvent += (string err, string msg) =>
        {
            // On any OneWay SDK error the rewarded ad is initialized again, so a later ShowAd can
            // find it ready.
            OneWaySDK.initRewardedAd();
        };
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
