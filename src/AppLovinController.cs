/*
 * Wraps AppLovin rewarded interstitials behind one persistent instance. Initialize starts the SDK,
 * registers this GameObject's name as the receiver of SDK event strings, and preloads an ad.
 * ShowAds stores the caller's callback and shows a ready ad. The SDK then sends event strings to
 * onAppLovinEventReceived, which records whether the reward was approved. When the ad is hidden,
 * it requests the next ad and passes the recorded flag to the stored callback once.
 */
using UnityEngine;

public class ApplovinController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so other code reaches
    /// the controller through this field.
    /// </summary>
    public static ApplovinController Instance;

    public readonly string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";

    private const string _REWARDAPPROVED = "REWARDAPPROVED";
    private const string _USERCLOSEDEARLY = "USERCLOSEDEARLY";
    private const string _REWARDREJECTED = "REWARDREJECTED";
    private const string _LOADEDREWARDED = "LOADEDREWARDED";
    private const string _LOADREWARDEDFAILED = "LOADREWARDEDFAILED";
    private const string _HIDDENREWARDED = "HIDDENREWARDED";

    /// <summary>
    /// Callback stored by ShowAds and invoked at most once, when the hidden event arrives; it is
    /// cleared after use, so a hide with no pending show calls nothing.
    /// </summary>
    System.Action<bool> _OnAdsFinished;

    /// <summary>
    /// Reward outcome for the ad now showing. Approval and rejection events set it, and the hidden
    /// event reads it, so the approval must arrive before the hide for the reward to count.
    /// </summary>
    bool _RewardApproved = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            Initialize();
        }
        else
            Destroy(this.gameObject);
    }

    /// <summary>
    /// The incoming string is matched by substring against the markers in branch order, and only
    /// the first matching branch runs.
    /// </summary>
    public void onAppLovinEventReceived(string applovinEvent)  
	{
        Debug.Log("<>=+###  OnAppvolinEvent: " + applovinEvent);
        if (applovinEvent.Contains(_REWARDAPPROVED))
        {
            Debug.Log("<>==### _REWARDAPPROVED");
            _RewardApproved = true;
        }
        else if (applovinEvent.Contains(_USERCLOSEDEARLY))
        {
            Debug.Log("<>==### _USERCLOSEDEARLY");
            _RewardApproved = false;
        }
        else if (applovinEvent.Contains(_REWARDREJECTED))
        {
            Debug.Log("<>==### _USERCLOSEDEARLY");
            _RewardApproved = false;
        }
        else if (applovinEvent.Contains(_LOADEDREWARDED))
        {
            Debug.Log("<>==### _LOADEDREWARDED");
        }
        else if (applovinEvent.Contains(_LOADREWARDEDFAILED))
        {
            Debug.Log("<>==### Applovin FAILED TO LOAD: " + applovinEvent);
        }
        else if (applovinEvent.Contains(_HIDDENREWARDED))
        {
            Debug.Log("<>==### _HIDDENREWARDED");
            // Requests the next ad as soon as the current one closes, so IsHaveAds can become true
            // again.
            AppLovin.LoadRewardedInterstitial();
            if (_OnAdsFinished != null)
            {
                _OnAdsFinished(_RewardApproved);
                // Reset so the next show starts as not rewarded until a new approval arrives.
                _RewardApproved = false;
                _OnAdsFinished = null;
            }
        }
    }

    public void Initialize()
    {
        _RewardApproved = false;
        Debug.Log("<>==### INIT APPVOLIN ANDROID");
        AppLovin.InitializeSdk();

        // Passes this GameObject's name so the SDK's events can reach onAppLovinEventReceived on
        // this object.
        AppLovin.SetUnityAdListener(this.gameObject.name);

        AppLovin.LoadRewardedInterstitial();
        Debug.Log("<>==###: INIT APPVOLIN");
    }

    public bool IsHaveAds()
    {
        return AppLovin.IsIncentInterstitialReady();
    }

    /// <summary>
    /// If no ad is ready, it only requests a load and keeps no callback; callers can poll IsHaveAds
    /// before trying again.
    /// </summary>
    public void ShowAds(System.Action<bool> onComplete, System.Action onFail)
    {
        Debug.Log("<>==## ON ShowAd ");
        if (AppLovin.IsIncentInterstitialReady())
        {
            Debug.Log("<>==### SHOW ADS");
            // Replaces any earlier pending callback, so only the latest caller is told the result.
            _OnAdsFinished = onComplete;
            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            Debug.Log("<>==### NOT SHOW ADS");
            AppLovin.LoadRewardedInterstitial();
        }
    }
}
