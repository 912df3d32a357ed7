// Stands in for the Fyber SDK (FyberPlugin: Fyber, Settings, FyberCallback, InterstitialRequester,
// Ad, AdResult, RequestError, BannerSize, NetworkBannerSize, IntegrationAnalyzer); the rest of
// FyberPlugin is in src/FyberPlugin. No ad is ever available unless a test sets
// Fyber.testAdAvailable; a request reports AdNotAvailable at once.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat
	{
		INTERSTITIAL
	}

	public enum AdStatus
	{
		RESULT_OK
	}

	public class Settings
	{
	}

	public class Fyber
	{
		// Set only by tests: a requested interstitial is then available and is watched to the end.
		public static bool testAdAvailable;

		private readonly string _appId;

		private Fyber(string appId)
		{
			_appId = appId;
		}

		public static Fyber With(string appId)
		{
			return new Fyber(appId);
		}

		/// <summary>
		/// The token is ignored in this stub, whereas the SDK passes it on when Start is called.
		/// </summary>
		public Fyber WithSecurityToken(string securityToken)
		{
			return this;
		}

		public Settings Start()
		{
			Debug.Log("Fyber: started " + _appId);
			return new Settings();
		}
	}

	public static class FyberCallback
	{
		/// <summary>
		/// Nothing in this stub raises NativeError or RequestFail, unlike the SDK, which raises
		/// RequestFail when a request fails.
		/// </summary>
		public static event Action<string> NativeError;
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;

		internal static void OnAdAvailable(Ad ad)
		{
			if (AdAvailable != null)
			{
				AdAvailable(ad);
			}
		}

		internal static void OnAdNotAvailable(AdFormat format)
		{
			if (AdNotAvailable != null)
			{
				AdNotAvailable(format);
			}
		}

		internal static void OnAdStarted(Ad ad)
		{
			if (AdStarted != null)
			{
				AdStarted(ad);
			}
		}

		internal static void OnAdFinished(AdResult result)
		{
			if (AdFinished != null)
			{
				AdFinished(result);
			}
		}
	}

	public class InterstitialRequester
	{
		public static InterstitialRequester Create()
		{
			return new InterstitialRequester();
		}

		public void Request()
		{
			Debug.Log("Fyber: interstitial " + (Fyber.testAdAvailable ? "available" : "not available"));
			if (Fyber.testAdAvailable)
			{
				FyberCallback.OnAdAvailable(new Ad(AdFormat.INTERSTITIAL));
			}
			else
			{
				FyberCallback.OnAdNotAvailable(AdFormat.INTERSTITIAL);
			}
		}
	}

	public class Ad
	{
		public Ad(AdFormat format)
		{
			AdFormat = format;
		}

		public AdFormat AdFormat { get; private set; }

		/// <summary>
		/// The SDK shows the ad and reports AdFinished once it closes; this stub raises both events
		/// before Start returns.
		/// </summary>
		public void Start()
		{
			FyberCallback.OnAdStarted(this);
			FyberCallback.OnAdFinished(new AdResult { AdFormat = AdFormat, Status = AdStatus.RESULT_OK, Message = "watched" });
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public class RequestError
	{
		public string Description { get; internal set; }
	}

	public class BannerSize
	{
		public BannerSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }
	}

	public class NetworkBannerSize
	{
		public NetworkBannerSize(string network, BannerSize size)
		{
			this.network = network;
			this.size = size;
		}

		public string network { get; private set; }
		public BannerSize size { get; private set; }
	}

	public static class IntegrationAnalyzer
	{
		/// <summary>
		/// The SDK opens its integration test suite here; this stub only logs.
		/// </summary>
		public static void ShowTestSuite()
		{
			Debug.Log("Fyber: no test suite on this machine");
		}
	}
}
