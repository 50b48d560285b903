// Stand-in for the AppLovin SDK (not its code), an ad service that is not rebuilt: a load makes a rewarded ad
// ready, and a shown ad is watched to its end. Events go as messages to the listener object, as the SDK sends them.
using UnityEngine;

public static class AppLovin
{
    static string _listener;
    static bool _ready;

    static AppLovin() { Engine.Resetting += () => { _listener = null; _ready = false; }; }

    static void Send(string applovinEvent)
    {
        GameObject listener = GameObject.Find(_listener);
        if (listener != null) listener.SendMessage("onAppLovinEventReceived", applovinEvent);
    }

    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) { _listener = gameObjectName; }
    public static bool IsIncentInterstitialReady() { return _ready; }

    public static void LoadRewardedInterstitial()
    {
        _ready = Application.internetReachability != NetworkReachability.NotReachable;
        Send(_ready ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    }

    public static void ShowRewardedInterstitial()
    {
        if (!_ready) return;
        _ready = false;
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }
}
