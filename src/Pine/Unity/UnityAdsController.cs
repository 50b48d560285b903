/*
 * Shows Unity Ads placements by id. InitUnityAds must run first: it initializes the SDK with a
 * fixed game id and builds one ShowOptions whose result callback forwards to the callback from the
 * latest ShowAds. Until then IsHaveAds reports false.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Pine.Unity
{
    public class UnityAdsController : MonoBehaviour
    {
        private static bool TestMode = false;

        private bool _isActive = false;

        ShowOptions _ShowAdsOption;
        /// <summary>
        /// Replaced on each successful ShowAds call; OnAdsCallbackHandler passes the show result to
        /// it.
        /// </summary>
        System.Action<ShowResult> actionCallBack;

        public static UnityAdsController _this = null;

        void Awake()
        {
            _isActive = false;
            _this = this;
        }

        public void InitUnityAds()
        {
            string gameID = "YOUR_UNITY_ADS_GAME_ID";
            _isActive = true;
            Advertisement.Initialize(gameID, TestMode);

            _ShowAdsOption = new ShowOptions();
            // Every show shares this one options object, so each result goes through
            // actionCallBack rather than through a separate per-call handler.
            _ShowAdsOption.resultCallback = OnAdsCallbackHandler;
        }

        public void ShowAds(string adsId, System.Action<ShowResult> OnComplete, System.Action OnFail)
        {
            if (Advertisement.IsReady(adsId))
            {
                actionCallBack = OnComplete;
                Advertisement.Show(adsId, _ShowAdsOption);
            }
            else
                OnFail();
        }

        /// <summary>
        /// Checks _isActive first, so placements report no ad until InitUnityAds has run.
        /// </summary>
        public bool IsHaveAds(string adsId)
        {
            if (_isActive)
                return Advertisement.IsReady(adsId);
            else
                return false;
        }

        void OnAdsCallbackHandler(ShowResult result)
        {
            actionCallBack(result);
        }
    }
}
