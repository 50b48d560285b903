// Stand-in for the Google Mobile Ads SDK (not its code), an ad service that is not rebuilt: an interstitial loads
// at once while the network is reachable, and a shown one is closed by the player.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class InterstitialAd
    {
        bool _loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            _loaded = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
            if (_loaded) { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
        }

        public bool IsLoaded() { return _loaded; }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { _loaded = false; }
    }
}
