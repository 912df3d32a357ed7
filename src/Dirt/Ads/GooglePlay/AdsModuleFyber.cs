/*
 * Shows Fyber interstitials as context ads and keeps at most one prefetched ad. Initialize starts
 * the SDK and sends the first request. While the component is enabled, the static FyberCallback
 * events store the available ad or record a failure, and a failure triggers another request after
 * delayToRefresh seconds until maxFails consecutive misses. PlatformShowContextAds starts the
 * stored ad and clears it. When the ad finishes or the SDK reports an error, OnContextAdsShowed is
 * raised and a new request goes out.
 */
using UnityEngine;
using FyberPlugin;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Ads.GooglePlay
{
public class AdsModuleFyber : AdsModule
{
    public const AdFormat contextFormat = AdFormat.INTERSTITIAL;

    public string appId;
    public string token;
    public float delayToRefresh = 10;
    /// <summary>
    /// Retries stop after this many consecutive failures; a success resets the count. With the
    /// default of 5, the counter goes 1 to 4 with a retry each time, and the fifth miss reaches 5,
    /// which is not below 5, so no further request is scheduled.
    /// </summary>
    public int maxFails = 5;
    private int _fails;

    private Ad _interstitialAd;

    private bool _initialized;
    private bool _adsShowing;

    /// <summary>
    /// True while a request is outstanding. RequestForAds refuses to start a second request while
    /// it is set, and the availability handlers ignore callbacks that arrive without one.
    /// </summary>
    private bool _hasAdsRequest;

    public override bool adsShowing
    {
        get { return _adsShowing; }
    }

    public override bool canShowContextAds
    {
        get { return _interstitialAd != null; }
    }

    public override bool isInitialized
    {
        get
        {
            return _initialized;
        }
    }

    public override void Initialize()
    {
        Debug.Log("AdsModuleFyber.Initialize");

        Fyber.With(appId)
             .WithSecurityToken(token)
             .Start();

        RequestForAds();

        _initialized = true;
    }

    protected override void PlatformShowContextAds()
    {
        Debug.Log("AdsModuleFyber.PlatformShowContextAds: " + (_interstitialAd != null));
        // With no ad stored, completion is reported at once so the caller is not left waiting.
        // Otherwise the ad is cleared after Start so it cannot be started twice.
        if (_interstitialAd != null)
        {
            _adsShowing = true;
            _interstitialAd.Start();
            _interstitialAd = null;
        }
        else
        {
            OnContextAdsShowed();
        }
    }

    private void OnEnable()
    {
        // Error and callbacks from SDK
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;

        // Interstitial
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
    }

    private void OnDisable()
    {
        // Error and callbacks from SDK
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;

        // Interstitial
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
    }

    private void RequestForAds()
    {
        if (_hasAdsRequest)
        {
            Debug.LogWarning("Already has ads request");
            return;
        }

        Debug.Log("AdsModuleFyber.RequestForAds");

        _hasAdsRequest = true;

        _interstitialAd = null;
        InterstitialRequester.Create()
            .Request();
    }

    private void OnAdAvailable(Ad ad)
    {
        if (ad.AdFormat == contextFormat && _hasAdsRequest)
        {
            Debug.Log("AdsModuleFyber.OnAdAvailable");
            AdsRequestFinish(ad);
        }
    }

    private void OnAdNotAvailable(AdFormat format)
    {
        if (format == contextFormat && _hasAdsRequest)
        {
            Debug.Log("AdsModuleFyber.OnAdNotAvailable");
            AdsRequestFinish(null);
        }
    }

    /// <summary>
    /// Unlike the other handlers this one does not filter by format, so it ends both any
    /// outstanding request and any ad being shown.
    /// </summary>
    private void OnRequestFail(RequestError error)
    {
        Debug.LogError("AdsModuleFyber.OnRequestError: " + error.Description);

        _interstitialAd = null;

        if (_hasAdsRequest)
        {
            AdsRequestFinish(null);
        }

        if (_adsShowing)
        {
            AdsShowed(false, true);
        }
    }

    private void OnAdStarted(Ad ad)
    {
        if (ad.AdFormat == contextFormat)
        {
            Debug.Log("AdsModuleFyber.OnAdStarted");
            _interstitialAd = null;
        }
    }

    /// <summary>
    /// Only RESULT_OK counts as success; any other status reports false.
    /// </summary>
    private void OnAdFinished(AdResult result)
    {
        if (result.AdFormat == contextFormat && _adsShowing)
        {
            Debug.Log("AdsModuleFyber.OnAdFinished: " + result.Status);
            AdsShowed(result.Status == AdStatus.RESULT_OK, true);
        }
    }

    private void OnNativeExceptionReceivedFromSDK(string error)
    {
        Debug.Log("AdsModuleFyber.OnNativeExceptionReceivedFromSDK");
        Debug.LogError(error);

        if (_adsShowing)
        {
            AdsShowed(false, true);
        }

        if (_hasAdsRequest)
        {
            AdsRequestFinish(null);
        }
    }

    private void AdsRequestFinish(Ad result)
    {
        // A null result counts as a miss and passes RequestForAds to MonoBehaviourUtils.WaitTime
        // with delayToRefresh, unless the failure limit has been reached.
        _interstitialAd = result;

        _hasAdsRequest = false;

        if (result != null)
        {
            _fails = 0;
        }
        else if (++_fails < maxFails)
        {
            MonoBehaviourUtils.WaitTime(this, delayToRefresh, RequestForAds);
        }
    }

    private void AdsShowed(bool result, bool requestNew)
    {
        // The flag is cleared before notifying, so handlers see the module as idle. Both callers
        // in this class pass true for requestNew.
        _adsShowing = false;

        Debug.Log("Fyber ads showed with result: " + result);

        OnContextAdsShowed();

        if (requestNew)
        {
            RequestForAds();
        }
    }
}
}
