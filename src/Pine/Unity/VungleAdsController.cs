/*
 * Plays Vungle ads through one persistent instance. Initialize starts the SDK with the platform
 * app ids, subscribes to the finish event and marks the controller active. ShowAds stores the
 * caller's callback and plays an available ad. When the SDK reports the ad finished, the callback
 * gets true if the view completed or the call to action was clicked, and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pine.Unity
{
    public class VungleAdsController : MonoBehaviour
    {
        public static readonly string ADS_IOS_ID = "YOUR_VUNGLE_IOS_APP_ID";
        public static readonly string ADS_ANDROID_ID = "YOUR_VUNGLE_ANDROID_APP_ID";
        public static VungleAdsController Instance;

        /// <summary>
        /// Stays false until Initialize runs, so IsHaveAds returns false before the SDK has been
        /// started.
        /// </summary>
        bool _isActive = false;

        System.Action<bool> _OnAdsFinished;

        void Awake()
        {
            if (Instance == null)
            {
                _isActive = false;
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
                Destroy(this.gameObject);
        }

        void OnAdsPlayableEvent(bool playable)
        {
        }
        void OnAdsStartedEvent()
        {
        }
        /// <summary>
        /// Example: a skipped ad with no click has both flags false, so the callback receives
        /// false. The callback is cleared afterwards, so one finish event serves at most one
        /// ShowAds call.
        /// </summary>
        void OnAdsFinishedEvent(AdFinishedEventArgs arg)
        {
            if (_OnAdsFinished != null)
                _OnAdsFinished(arg.IsCompletedView || arg.WasCallToActionClicked);
            _OnAdsFinished = null;
        }

        public void Initialize()
        {
            Vungle.init(ADS_ANDROID_ID, ADS_IOS_ID, string.Empty);
            Vungle.onAdFinishedEvent += OnAdsFinishedEvent;
            _isActive = true;
            _OnAdsFinished = null;
        }

        public bool IsHaveAds()
        {
            if (_isActive)
                return Vungle.isAdvertAvailable();
            return false;
        }

        public void ShowAds(System.Action<bool> onComplete, System.Action onFail)
        {
            if (Vungle.isAdvertAvailable())
            {
                // Replaces any earlier pending callback, so only the latest caller hears the
                // finish result.
                _OnAdsFinished = onComplete;
                Dictionary<string, object> options = new Dictionary<string, object>();
                Vungle.playAdWithOptions(options);
            }
            else
                onFail();
        }
    }
}
