/*
 * Exercises the Fyber interstitial flow by hand. Start launches the SDK and RequestInterstitial
 * asks for an ad. The FyberCallback handlers, subscribed while the component is enabled, store an
 * available interstitial or clear it. ShowInterstitial starts the stored ad once, TestSuite opens
 * the SDK's integration analyzer, and the other events are only logged.
 */
using UnityEngine;
using FyberPlugin;

public class Test : MonoBehaviour
{
	private Ad interstitialAd;

	void Start ()
	{
		string appID = "YOUR_FYBER_APP_ID";
        Settings settings = Fyber.With(appID).WithSecurityToken("YOUR_FYBER_SECURITY_TOKEN").Start();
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

	public void OnNativeExceptionReceivedFromSDK(string message)
	{
        Debug.Log("Error::" + message);
	}

	private void OnAdAvailable(Ad ad)
	{
		// Only interstitial ads are stored; any other format falls through the switch with no
		// effect.
		switch (ad.AdFormat)
		{
        case AdFormat.INTERSTITIAL:
            interstitialAd = ad;
            break;
		}
	}

	private void OnAdNotAvailable(AdFormat adFormat)
	{
        Debug.Log("Ad not available");
        switch (adFormat)
		{
        case AdFormat.INTERSTITIAL:
            interstitialAd = null;
            break;
		}
	}

    private void OnRequestFail(RequestError error)
	{
        Debug.Log("OnRequestError: " + error.Description);
	}

    public void ShowInterstitial()
    {
        // With no stored ad this does nothing. Clearing the field after Start keeps the same ad
        // from being started twice.
        if (interstitialAd != null)
        {
            interstitialAd.Start();
            interstitialAd = null;
        }
    }

    public void RequestInterstitial()
    {
        // Each call sends a new request without checking for one already in flight, and the
        // outcome arrives through the FyberCallback handlers.
        InterstitialRequester.Create ()
            .Request ();
    }

	private void OnAdStarted (Ad ad)
	{
		switch (ad.AdFormat)
        {
		case AdFormat.INTERSTITIAL:
            interstitialAd = null;
            break;
        }
	}

    public void TestSuite()
    {
        IntegrationAnalyzer.ShowTestSuite();
    }

	private void OnAdFinished(AdResult result)
	{
		switch (result.AdFormat)
        {
        case AdFormat.INTERSTITIAL:
            Debug.Log("nterstitial closed with result: " + result.Status + "and message: " + result.Message);
            break;
		}
	}
}
