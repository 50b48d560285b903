// Stand-in for the Vungle SDK (not its code), an ad service that is not rebuilt: after init an ad is available
// while the network is reachable, and a played ad is viewed to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
    public bool WasCallToActionClicked;
}

public static class Vungle
{
    static bool _initialized;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    static Vungle() { Engine.Resetting += () => { _initialized = false; onAdFinishedEvent = null; }; }

    public static void init(string androidAppId, string iosAppId, string windowsAppId) { _initialized = true; }

    public static bool isAdvertAvailable()
    {
        return _initialized && Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!isAdvertAvailable()) return;
        if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true });
    }
}
