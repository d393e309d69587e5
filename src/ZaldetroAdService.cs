/*
 * Bridges the advert SDK's event delegates to callbacks registered by one caller at a time per ad
 * type. InitZaldetroAd attaches the two delegates and starts loading both ad types once; a caller
 * then sets its callbacks, calls a Show request method and receives show success or failure
 * through the result callback and the close through the close callback. Show and close events are
 * queued with InUpdateEventExecutor.ExecuteInUpdate, and the queued handlers read the callback
 * fields only when they run, so a pair cleared in between is skipped.
 */
using UnityEngine;
using Zaldetro.Api;

/// <summary>
/// Wraps the Zaldetro advert API: one registered callback pair per ad type, so only one rewarded
/// video and one interstitial request can be tracked at a time.
/// </summary>
public class ZaldetroAdService
{
    private static ZaldetroAdService _instance;

    /// <summary>
    /// True until the first InitZaldetroAd call, which then skips on every later call.
    /// </summary>
    private bool initZaldetroAd = true;
    /// <summary>
    /// Result callbacks receive true for a shown ad and false for a failed show; the reward close
    /// callback receives the SDK's rewarded flag, while the interstitial close callback takes no
    /// argument.
    /// </summary>
    private System.Action<bool> _showRewardVideoResult;
    private System.Action<bool> _showRewardVideoClose;
    private System.Action<bool> _showInterstitialAdResult;
    private System.Action _showInterstitialAdClose;

    public static ZaldetroAdService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZaldetroAdService();
            }

            return _instance;
        }
    }

    public void InitZaldetroAd()
    {
        if (initZaldetroAd)
        {
            initZaldetroAd = false;
            // Delegates are attached before the loads start so the load events reach the switch.
            ZaldetroAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
            ZaldetroAdvert.LoadRewardVideo();

            ZaldetroAdvert.SetInterstitialDelegate(InterstitialDelegate);
            ZaldetroAdvert.LoadInterstitialAd();
        }
    }

    private void RewardVideoDelegate(Zaldetro.Api.ZaldetroConstants.AdEvent adEvent, bool rewarded)
    {
        switch (adEvent)
        {
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventLoaded:
                // Load success and failure are only logged; no registered callback is told.
                Debug.Log("ZaldetroAdService: reward ad loaded");
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventLoadFail:
                Debug.Log("ZaldetroAdService: reward ad loadfail");
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("ZaldetroAdService: reward ad shown");
                InUpdateEventExecutor.ExecuteInUpdate(OnShowRewardVideoSuccess);
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventShowFail:
                Debug.Log("ZaldetroAdService: reward ad showfail");
                InUpdateEventExecutor.ExecuteInUpdate(OnShowRewardVideoFail);
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventClose:
                Debug.Log("ZaldetroAdService: reward ad close: rewarded " + rewarded.ToString());
                // ExecuteInUpdate is handed parameterless methods here, so the rewarded flag is
                // carried by choosing between two handlers.
                if (rewarded)
                {
                    InUpdateEventExecutor.ExecuteInUpdate(OnShowRewardVideoCloseWithReward);
                }
                else
                {
                    InUpdateEventExecutor.ExecuteInUpdate(OnShowRewardVideoCloseWithoutReward);
                }
                break;
            // Any other SDK event is only logged.
            default:
                Debug.Log("ZaldetroAdService: reward ad: " + adEvent.ToString());
                break;
        }
    }
    public bool ShowRewardVideoRequest(string placementKey)
    {
        // When no video is ready nothing is shown and false is returned, leaving the caller to
        // clean up; callbacks must already be set, since show events can follow this call.
        if (ZaldetroAdvert.VideoIsReady())
        {
            ZaldetroAdvert.ShowRewardVideo(placementKey);
            return true;
        }
        else
        {
            Debug.Log("ZaldetroAdService: ZaldetroAdvert.VideoIsReady false");
            return false;
        }
    }

    /// <summary>
    /// Replaces any earlier pair; passing null for both detaches the caller.
    /// </summary>
    public void SetShowRewardVideoCallback(System.Action<bool> resultAction, System.Action<bool> closeAction)
    {
        _showRewardVideoResult = resultAction;
        _showRewardVideoClose = closeAction;
    }

    private void OnShowRewardVideoSuccess()
    {
        if (_showRewardVideoResult != null)
        {
            _showRewardVideoResult(true);
        }
    }

    private void OnShowRewardVideoFail()
    {
        if (_showRewardVideoResult != null)
        {
            _showRewardVideoResult(false);
        }
    }

    private void OnShowRewardVideoCloseWithReward()
    {
        if (_showRewardVideoClose != null)
        {
            _showRewardVideoClose(true);
        }
    }

    private void OnShowRewardVideoCloseWithoutReward()
    {
        if (_showRewardVideoClose != null)
        {
            _showRewardVideoClose(false);
        }
    }

    private void InterstitialDelegate(Zaldetro.Api.ZaldetroConstants.AdEvent adEvent)
    {
        switch (adEvent)
        {
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventLoaded:
                Debug.Log("ZaldetroAdService: interstitial ad loaded");
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventLoadFail:
                Debug.Log("ZaldetroAdService: interstitial ad load failed");
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("ZaldetroAdService: interstitial ad shown");
                InUpdateEventExecutor.ExecuteInUpdate(OnShowInterstitialAdSuccess);
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventShowFail:
                Debug.Log("ZaldetroAdService: interstitial ad showfail");
                InUpdateEventExecutor.ExecuteInUpdate(OnShowInterstitialAdFail);
                break;
            case Zaldetro.Api.ZaldetroConstants.AdEvent.AdEventClose:
                Debug.Log("ZaldetroAdService: interstitial ad close");
                InUpdateEventExecutor.ExecuteInUpdate(OnShowInterstitialAdClose);
                break;
            default:
                Debug.Log("ZaldetroAdService: interstitial ad: " + adEvent.ToString());
                break;
        }
    }
    public bool ShowInterstitialAdRequest()
    {
        if (ZaldetroAdvert.InterstitialIsReady())
        {
            ZaldetroAdvert.ShowInterstitialAd(false);
            return true;
        }
        else
        {
            Debug.Log("ZaldetroAdService: ZaldetroAdvert.InterstitialIsReady false");
            return false;
        }
    }

    /// <summary>
    /// Same contract as SetShowRewardVideoCallback, except the close action carries no rewarded
    /// flag.
    /// </summary>
    public void SetShowInterstitialAdCallback(System.Action<bool> resultAction, System.Action closeAction)
    {
        _showInterstitialAdResult = resultAction;
        _showInterstitialAdClose = closeAction;
    }

    private void OnShowInterstitialAdSuccess()
    {
        if (_showInterstitialAdResult != null)
        {
            _showInterstitialAdResult(true);
        }
    }

    private void OnShowInterstitialAdFail()
    {
        if (_showInterstitialAdResult != null)
        {
            _showInterstitialAdResult(false);
        }
    }

    private void OnShowInterstitialAdClose()
    {
        if (_showInterstitialAdClose != null)
        {
            _showInterstitialAdClose();
        }
    }
}
