/*
 * Loads and shows AdMob interstitials. Start builds an interstitial for a fixed unit id,
 * subscribes its load, fail, close and leave events, and requests an ad. ShowInterstitialAds shows
 * the ad only once it has loaded. Closing an ad destroys the spent interstitial and runs
 * Initialize again, so each shown ad is replaced by a fresh object with a new request. _This
 * points at the latest instance to wake and is cleared on destroy.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace Pine.Unity
{
    public class AdmobController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake without checking for an existing instance, so the last one to wake is
        /// the one stored.
        /// </summary>
        public static AdmobController _This;
        InterstitialAd _Interstitial;

        void Awake()
        {
            _This = this;
        }
        // Use this for initialization
        void Start()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            _Interstitial.Destroy();
            _This = null;
        }

        void Initialize()
        {
            string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
            this._Interstitial = new InterstitialAd(adUnitId);
            this._Interstitial.OnAdLoaded += this.HandleOnAdLoaded;
            this._Interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
            this._Interstitial.OnAdClosed += this.HandleOnAdClosed;
            this._Interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
            // Create an empty ad request.
            this.LoadInterstitialAds();
        }
        /// <summary>
        /// The callback runs right after LoadAd is issued, not when loading ends; load results
        /// arrive later through HandleOnAdLoaded or HandleOnAdFailedToLoad.
        /// </summary>
        void LoadInterstitialAds(Action callback = null)
        {
            AdRequest request = new AdRequest.Builder().Build();
            // Load the interstitial with the request.
            this._Interstitial.LoadAd(request);
            if (callback != null)
                callback();
        }
        /// <summary>
        /// onComplete runs before Show, so it fires when display starts rather than when the ad is
        /// closed; onFail runs only when nothing is loaded.
        /// </summary>
        public void ShowInterstitialAds(Action onComplete = null, Action onFail = null)
        {
            if (this._Interstitial.IsLoaded())
            {
                if (onComplete != null)
                    onComplete();
                this._Interstitial.Show();
            }
            else if (onFail != null)
                onFail();
        }
        void HandleOnAdLeavingApplication(object sender, EventArgs e)
        {
            Debug.Log("<>===### On Interstitial Player Clicked ###===<>");
        }
        /// <summary>
        /// The shown interstitial is not reused: it is destroyed, and Initialize builds a new one,
        /// attaches the handlers again and requests the next ad.
        /// </summary>
        void HandleOnAdClosed(object sender, EventArgs e)
        {
            if (this._Interstitial != null)
            {
                this._Interstitial.Destroy();
                this._Interstitial = null;
            }
            Initialize();
            Debug.Log("<>===### On Interstitial Closed ###===<>");
        }
        void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("<>===### On Interstitial Failed ###===<>: " + e.Message);
        }
        void HandleOnAdLoaded(object sender, EventArgs e)
        {
            Debug.Log("<>===### On Interstitial Loaded successfully ###===<>");
        }
    }
}
