/*
 * Wraps the Heyzap SDK as an AdsModule for three ad kinds: rewarded (incentivized) video,
 * interstitial (context) ads and a banner. Initialize registers one display listener per kind,
 * starts the SDK and fetches the first rewarded ad. After that, each listener maps the SDK's state
 * strings onto private event methods that update the ready flags. A show request sets _adsShowing,
 * and the matching close or failure callback clears it and reports through OnAdsShowed or
 * OnContextAdsShowed, so only one rewarded or interstitial attempt is tracked at a time. For the
 * banner, _bannerShowed holds the wanted visibility, and the banner callbacks bring the SDK in
 * line with it once a banner loads or appears.
 */
using UnityEngine;
using Heyzap;

namespace Vellatix.Dirt.Ads
{
	public class AdsModuleFyber: AdsModule, IDebuggable
	{
		public DebugSettings debugSettings;

		[Header("Fyber settings")]
		public string publisherId;
		public bool debug;

		[Header("Banner settings")]
		public string bannerPosition = "bottom";

		// internal
		bool _initialized;
		/// <summary>
		/// True from a show call until its close or failure callback. Rewarded and interstitial
		/// paths share this flag, so while either is up the other refuses to show.
		/// </summary>
		bool _adsShowing;
		/// <summary>
		/// Set only by the "incentivized_result_complete" callback and reset at the start of each
		/// rewarded show. Its value when the ad closes becomes the reported success.
		/// </summary>
		bool _hasReward;

		bool _interstitialAdsReady;
		bool _rewardedAdsReady;
		bool _bannerAdsReady;
		/// <summary>
		/// Holds what the game asked for, not what is on screen. PlatformShowBanner sets it and
		/// PlatformHideBanner clears it. The banner callbacks read it to show or hide a banner that
		/// arrives later.
		/// </summary>
		bool _bannerShowed;

		public override bool isInitialized { get { return _initialized; } }
		/// <summary>
		/// Becomes true on the interstitial "available" callback. It becomes false after a fetch
		/// failure or once a shown interstitial closes.
		/// </summary>
		public override bool canShowContextAds { get { return _interstitialAdsReady; } }
		public override bool canShowBannerAds { get { return true; } }
		public override bool adsShowing { get { return _adsShowing; } }

		DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }

		//--------------------------------------------------------------------
		// Initialize
		//--------------------------------------------------------------------
		public override void Initialize()
		{
			// Called ahead of Start, so the consent value is already set when the SDK starts.
			HeyzapAds.SetGdprConsent(true);

			// Listeners are set before Start, so callbacks the SDK raises once started reach the
			// state-tracking methods below.
			SetupListeners();
			HeyzapAds.Start(publisherId, HeyzapAds.FLAG_NO_OPTIONS);
			// Marked initialized as soon as Start is called, without waiting for any SDK callback.
			_initialized = true;
			if(debug)
			{
				HeyzapAds.ShowDebugLogs();
				HeyzapAds.ShowThirdPartyDebugLogs();
			}
			else
			{
				HeyzapAds.HideDebugLogs();
				HeyzapAds.HideThirdPartyDebugLogs();
			}

			// Seeds the rewarded ready flag with current availability, then requests an ad. Later
			// "available" or "fetch_failed" callbacks refresh the flag.
			_rewardedAdsReady = HZIncentivizedAd.IsAvailable();
			HZIncentivizedAd.Fetch();
		}

		void SetupListeners()
		{
			// interstitial
			HZInterstitialAd.AdDisplayListener interstitialAdsListener = (adState, adTag) =>
			{
				if(adState.Equals("show"))
				{
					// ad was shown onto the end user's screen
					InterstitialAdShowSucceededEvent();
				}
				if(adState.Equals("hide"))
				{
					// ad was dismissed by the user, or after the ad content closed due to a timeout
					InterstitialAdClosedEvent();
				}
				if(adState.Equals("click"))
				{
					//Clicked
					InterstitialAdClickedEvent();
				}
				if(adState.Equals("failed"))
				{
					// ad failed to show for a number of reasons (e.g. an ad was already on screen, no connection available, etc.)
					InterstitialAdShowFailedEvent();
				}
				if(adState.Equals("available"))
				{
					// an ad is available to be shown
					InterstitialAdReadyEvent();
				}
				if(adState.Equals("fetch_failed"))
				{
					// no ad could be retrieved from the server
					InterstitialAdLoadFailedEvent();
				}
			};
			HZInterstitialAd.SetDisplayListener(interstitialAdsListener);

			// video ads
			HZIncentivizedAd.AdDisplayListener rewardedAdListener = (adState,adTag) =>
			{
				if(adState.Equals("show"))
				{
					// ad was shown onto the end user's screen
					RewardedVideoAdOpenedEvent();
				}
				if(adState.Equals("hide"))
				{
					// ad was dismissed by the user, or after the ad content closed due to a timeout
					RewardedVideoAdClosedEvent();
				}
				if(adState.Equals("failed"))
				{
					RewardedVideoAdShowFailedEvent();
				}
				// Availability and fetch failure both route to the same handler. That handler
				// re-queries IsAvailable rather than relying on the state string.
				if(adState.Equals("available"))
				{
					// an ad is available to be shown
					RewardedVideoAvailabilityChangedEvent();
				}
				if(adState.Equals("fetch_failed"))
				{
					// no ad could be retrieved from the server
					RewardedVideoAvailabilityChangedEvent();
				}
				// The reward is only recorded here. Whether the attempt counts as a success is
				// decided later, when the "hide" callback reads _hasReward.
				if(adState.Equals("incentivized_result_complete"))
				{
					// ad was fully watched
					RewardedVideoAdRewardedEvent();
				}
			};
			HZIncentivizedAd.SetDisplayListener(rewardedAdListener);

			// Banner Ads
			HZBannerAd.AdDisplayListener bannerAdListener = (adState, adTag) =>
			{
				if(adState.Equals("show"))
				{
					BannerAdScreenPresentedEvent();
				}
				if(adState == "loaded")
				{
					BannerAdLoadedEvent();
				}
				if(adState == "error")
				{
					BannerAdLoadFailedEvent();
				}
				if(adState == "click")
				{
					BannerAdClickedEvent();
				}
			};
			HZBannerAd.SetDisplayListener(bannerAdListener);
		}

		//--------------------------------------------------------------------
		// Ads
		//--------------------------------------------------------------------
		public override bool IsAdsTargetReady(AdsTargetInfo target)
		{
			// Readiness comes from the rewarded ad alone and does not depend on the target
			// argument.
			return _rewardedAdsReady;
		}

		protected override void PlatformShowAds(AdsTargetInfo target)
		{
			// On refusal a failed, non-canceled result is reported at once, so the caller gets
			// OnAdsShowed on both paths.
			if(IsAdsTargetReady(target) && !_adsShowing)
			{
				_hasReward = false;
				_adsShowing = true;
				HZIncentivizedAd.Show();
			}
			else
			{
				DebuggableUtils.LogError(this, "Can't show rewarded ads now");
				RewardedAdsShowed(false, false);
			}
		}

		/// <summary>
		/// Single exit for every rewarded attempt. It clears _adsShowing, starts fetching the next
		/// rewarded ad, and passes the outcome to OnAdsShowed together with currentTarget. Every
		/// caller here passes canceled as false.
		/// </summary>
		void RewardedAdsShowed(bool result, bool canceled)
		{
			DebuggableUtils.LogFormat(this, "AdsModuleFyber.Rewarded ads showed with result: {0}", result);
			_adsShowing = false;
			DebuggableUtils.Log(this, "Ads result: " + result);

			HZIncentivizedAd.Fetch();

			AdsResult adsResult = new AdsResult();
			adsResult.target = currentTarget;
			adsResult.success = result;
			adsResult.canceled = canceled;

			OnAdsShowed(adsResult);
		}


		void RewardedVideoAdOpenedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.RewardedVideoAdOpenedEvent");
		}

		void RewardedVideoAdClosedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.RewardedVideoAdClosedEvent");
			// The guard drops a "hide" that arrives after a failure has already finished the
			// attempt, so OnAdsShowed fires once per attempt.
			if(_adsShowing)
			{
				// Example: if "incentivized_result_complete" came before "hide", the result is
				// true. If the user closes early, the result is false.
				RewardedAdsShowed(_hasReward, false);
			}
		}

		void RewardedVideoAvailabilityChangedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.RewardedVideoAvailabilityChangedEvent");
			_rewardedAdsReady = HZIncentivizedAd.IsAvailable();
		}

		void RewardedVideoAdStartedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.RewardedVideoAdStartedEvent");
		}

		void RewardedVideoAdEndedEvent()
		{
			DebuggableUtils.Log(this, "RewardedVideoAdEndedEvent.RewardedVideoAdStartedEvent");
		}

		void RewardedVideoAdRewardedEvent()
		{
			DebuggableUtils.Log(this, "RewardedVideoAdEndedEvent.RewardedVideoAdRewardedEvent");
			_hasReward = true;
		}

		void RewardedVideoAdShowFailedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.RewardedVideoAdShowFailedEvent");
			if(_adsShowing)
			{
				RewardedAdsShowed(false, false);
			}
		}

		protected override void PlatformShowContextAds()
		{
			// Needs both the cached flag and a fresh IsAvailable check to be true.
			if(canShowContextAds && !_adsShowing && HZInterstitialAd.IsAvailable())
			{
				_adsShowing = true;
				HZInterstitialAd.Show();
			}
			else
			{
				DebuggableUtils.LogError(this, "Can't show interstitial ads now");
				InterstitialAdsShowed(false, false);
			}
		}

		/// <summary>
		/// Ends an interstitial attempt, success or not, by clearing _adsShowing and calling
		/// OnContextAdsShowed.
		/// </summary>
		void InterstitialAdsShowed(bool result, bool requestNew)
		{
			_adsShowing = false;
			DebuggableUtils.LogFormat(this, "AdsModuleFyber.Interstitial ads showed with result: {0}", result);
			OnContextAdsShowed();
		}

		void InterstitialAdsLoaded(bool result)
		{
			DebuggableUtils.LogFormat(this, "AdsModuleFyber.Interstitial ads loaded with result: {0}", result);
			_interstitialAdsReady = result;
		}

		void InterstitialAdReadyEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdReadyEvent");
			InterstitialAdsLoaded(true);
		}

		void InterstitialAdLoadFailedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdLoadFailedEvent");
			InterstitialAdsLoaded(false);
		}

		void InterstitialAdShowSucceededEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdShowSucceededEvent");
		}

		void InterstitialAdShowFailedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdShowFailedEvent");
			// A show failure ends the attempt without checking _adsShowing, unlike the close
			// handler.
			InterstitialAdsShowed(false, true);
		}

		void InterstitialAdClickedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdClickedEvent");
		}

		void InterstitialAdClosedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdClosedEvent");
			if(_adsShowing)
			{
				InterstitialAdsShowed(true, true);
			}

			// After any close the interstitial flag drops to false and a new ad is fetched.
			// canShowContextAds stays false until "available" arrives.
			_interstitialAdsReady = false;
			HZInterstitialAd.Fetch();
		}

		void InterstitialAdOpenedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.InterstitialAdOpenedEvent");
		}

		//--------------------------------------------------------------------
		// Banner
		//--------------------------------------------------------------------
		protected override void PlatformShowBanner(string placementName)
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.PlatformShowBanner");
			// Recorded before showing, so a banner that loads later is shown by
			// BannerAdLoadedEvent.
			_bannerShowed = true;
			HZBannerShowOptions options = new HZBannerShowOptions ();
			options.Position = bannerPosition;
			HZBannerAd.ShowWithOptions (options);
		}

		protected override void PlatformHideBanner()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.PlatformHideBanner");
			// Hide is sent only if a banner has loaded and one was requested. The wanted state is
			// cleared either way.
			if(_bannerAdsReady && _bannerShowed)
			{
				HZBannerAd.Hide();
			}
			_bannerShowed = false;
		}

		void BannerAdLoadedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.BannerAdLoadedEvent");

			_bannerAdsReady = true;

			// Example: calling PlatformShowBanner and then PlatformHideBanner before any load
			// leaves _bannerShowed false, so the banner is hidden here when it loads.
			if(_bannerShowed)
			{
				HZBannerShowOptions options = new HZBannerShowOptions ();
				options.Position = bannerPosition;
				HZBannerAd.ShowWithOptions (options);
			}
			else
			{
				HZBannerAd.Hide();
			}
		}

		void BannerAdLoadFailedEvent()
		{
			DebuggableUtils.LogError(this, "AdsModuleFyber.BannerAdLoadFailedEvent");
			_bannerAdsReady = false;
		}

		void BannerAdClickedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.BannerAdClickedEvent");
		}

		void BannerAdScreenPresentedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.BannerAdScreenPresentedEvent");
			// A banner that appears while none is wanted is hidden straight away.
			if(!_bannerShowed)
			{
				HZBannerAd.Hide();
			}
		}

		void BannerAdScreenDismissedEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.BannerAdScreenDismissedEvent");
		}

		void BannerAdLeftApplicationEvent()
		{
			DebuggableUtils.Log(this, "AdsModuleFyber.BannerAdLeftApplicationEvent");
		}
	}
}
