// Stand-in for the Vungle ad network's SDK, as ADManager calls it: after loadAd a placement is ready;
// playing it plays at once and finishes on the next frame (onAdFinishedEvent), a completed view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    static HashSet<string> ready = new HashSet<string>();

    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId)
    {
        onInitializeEvent?.Invoke();
    }

    public static void loadAd(string placement)
    {
        ready.Add(placement);
        adPlayableEvent?.Invoke(placement, true);
    }

    public static bool isAdvertAvailable(string placement)
    {
        return ready.Contains(placement);
    }

    public static void playAd(string placement)
    {
        PlayerLoop.Later(() =>
        {
            onAdStartedEvent?.Invoke(placement);
            onAdFinishedEvent?.Invoke(placement, new AdFinishedEventArgs { IsCompletedView = true });
        });
    }
}
