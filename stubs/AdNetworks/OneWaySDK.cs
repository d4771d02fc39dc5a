// Stand-in for the OneWay ad network's SDK, as ADManager calls it: after initRewardedAd an ad is ready;
// showing it plays at once and closes on the next frame (onRewardedAdCloseEvent), a completed view.
using System;
using UnityEngine;

public static class OneWaySDK
{
    static bool ready;

#pragma warning disable CS0067 // hooked by ADManager; no click or error ever happens here

    public static event Action<string, string> onRewardedAdCloseEvent;
    public static event Action onRewardedAdReadyEvent;
    public static event Action<string> onRewardedAdShowEvent;
    public static event Action<string> onRewardedAdClickEvent;
    public static event Action<string, string> onOneWaySDKDidErrorEvent;

    public static void configure(string iosId, string androidId)
    {
    }

    public static void initRewardedAd()
    {
        ready = true;
        onRewardedAdReadyEvent?.Invoke();
    }

    public static bool isRewardedAdReady()
    {
        return ready;
    }

    public static void showRewardedAd(string tag)
    {
        PlayerLoop.Later(() =>
        {
            onRewardedAdShowEvent?.Invoke(tag);
            onRewardedAdCloseEvent?.Invoke(tag, "COMPLETED");
        });
    }
}
