// Stand-in for the Unity Ads SDK (not its code), an ad service that is not rebuilt: after Initialize every
// placement is ready while the network is reachable, and a shown ad is watched to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool _initialized;
        static Advertisement() { Engine.Resetting += () => _initialized = false; }

        public static void Initialize(string gameId, bool testMode) { _initialized = true; }

        public static bool IsReady(string placementId)
        {
            return _initialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
