// Stands in for the Heyzap SDK (HeyzapAds, HZIncentivizedAd, HZInterstitialAd, HZBannerAd): no ad
// is ever available unless a test sets HeyzapAds.testAdsAvailable. Fetching and showing report to
// the display listener at once ("available"/"fetch_failed", "show" ... "hide" or "failed", banner
// "loaded" then "show", or "error"); HZBannerAd.shown tells whether a banner is on screen.
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		// Logs each state of an ad of that kind and hands it to the ad's display listener.
		internal static void Report(string kind, Action<string, string> listener, string[] states)
		{
			foreach (var state in states)
			{
				Debug.Log("Heyzap " + kind + ": " + state);
				listener(state, string.Empty);
			}
		}

		// Set only by tests: ads and banners are then available, and a shown ad is watched to the end.
		public static bool testAdsAvailable;

		// Like the SDK, starting fetches an interstitial by itself.
		public static void Start(string publisherId, int options)
		{
			Debug.Log("Heyzap: started " + publisherId);
			HZInterstitialAd.Fetch();
		}

		public static void SetGdprConsent(bool consent)
		{
		}

		public static void ShowDebugLogs()
		{
		}

		public static void HideDebugLogs()
		{
		}

		public static void ShowThirdPartyDebugLogs()
		{
		}

		public static void HideThirdPartyDebugLogs()
		{
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static AdDisplayListener _listener;

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		public static bool IsAvailable()
		{
			return HeyzapAds.testAdsAvailable;
		}

		public static void Fetch()
		{
			Report(IsAvailable() ? "available" : "fetch_failed");
		}

		public static void Show()
		{
			Report(IsAvailable() ? new[] { "show", "incentivized_result_complete", "hide" } : new[] { "failed" });
		}

		private static void Report(params string[] states)
		{
			HeyzapAds.Report("incentivized", (state, tag) => _listener?.Invoke(state, tag), states);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static AdDisplayListener _listener;

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		public static bool IsAvailable()
		{
			return HeyzapAds.testAdsAvailable;
		}

		public static void Fetch()
		{
			Report(IsAvailable() ? "available" : "fetch_failed");
		}

		public static void Show()
		{
			Report(IsAvailable() ? new[] { "show", "hide" } : new[] { "failed" });
		}

		private static void Report(params string[] states)
		{
			HeyzapAds.Report("interstitial", (state, tag) => _listener?.Invoke(state, tag), states);
		}
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public static class HZBannerAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static AdDisplayListener _listener;
		private static bool _loaded;

		// Whether a banner is on screen.
		public static bool shown { get; private set; }

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		// The first show loads the banner and reports "loaded"; a show after that reports "show".
		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			if (!HeyzapAds.testAdsAvailable)
			{
				Report("error");
			}
			else if (!_loaded)
			{
				_loaded = true;
				Report("loaded");
			}
			else
			{
				shown = true;
				Report("show");
			}
		}

		public static void Hide()
		{
			shown = false;
		}

		private static void Report(string state)
		{
			Debug.Log("Heyzap banner: " + state);
			if (_listener != null)
			{
				_listener(state, string.Empty);
			}
		}
	}
}
