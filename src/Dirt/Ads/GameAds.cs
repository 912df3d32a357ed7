/*
 * Drives rewarded and context ads through the AdsManager on the same GameObject. ShowAds takes the
 * first module ready for a target and shows the ad behind a loading popup with music muted. If the
 * ad succeeds, it then runs the given server command. ShowContextAds plays a context ad from the
 * first module that can show one, and the shared _showing flag lets only one ad coroutine run at a
 * time. Profile changes, finished rides and CheckContextAdsEnabled set the flags behind
 * commonAdsEnabled and shouldShowAds, and the rewarded-ad count is kept in settings.
 */
using System;
using System.Collections.Generic;
using Vellatix.Solo;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt.Ads
{
	[RequireComponent(typeof(AdsManager))]
	public class GameAds : MonoBehaviour
	{
		/// <summary>
		/// One threshold row: once the local session count reaches sessions, races is how many
		/// finished races must pass between context ads.
		/// </summary>
		[Serializable]
		public class ContextAdsSessionsData
		{
			public int		sessions;
			public int		races;
		}

		public static event Action<AdsTargetInfo> adsShowedSuccess;
		public static event Action<AdsTargetInfo> adsRewardClaimed;

		public static event Action contextAdsShowed;

		public static event Action rewardedAdsShowed;

		public static event Action checkAdsEnabledFinished;


		public AdsTargetInfo				fuelAds;
		public AdsTargetInfo				nitroAds;
		/// <summary>
		/// Row order matters, because shouldShowAds takes the last row whose sessions is at or
		/// below the current count, so rows belong in ascending sessions order.
		/// </summary>
		public ContextAdsSessionsData[] 	contextAdsSessions;
		public GameLockerInfo				contextAdsLocker;
		public GUIPopupInfo					loadingPopup;


		AdsManager							_adsManager;

		/// <summary>
		/// Set by OnAdsShowed while a module is showing, and cleared at the end of C_ShowAds.
		/// </summary>
		AdsResult							_currentResult = null;

		bool 								_showing = false;

		bool 								_hasProAccountPoints;
		/// <summary>
		/// Races finished since the last context ad, counted only while adsUnlocked; reset to 0
		/// when a context ad starts.
		/// </summary>
		int 								_racesInRow;

		int									_rewardedAdsCount;

		bool								_platformAdsEnabled;

		/// <summary>
		/// Stays false until the first profile change, which keeps commonAdsEnabled false before
		/// profile data is known.
		/// </summary>
		bool								_hasData;

		bool								_showedOnce;


		/// <summary>
		/// Needs profile data, no pro-account points and platform ads enabled, all at once.
		/// </summary>
		public bool commonAdsEnabled
		{
			get
			{
				return _hasData && !_hasProAccountPoints && _platformAdsEnabled;
			} 
		}

		public bool contextAdsEnabled
		{ 
			get
			{
				return commonAdsEnabled && _adsManager.hasContextAdsModule;
			}
		}

		public bool adsUnlocked
		{
			get
			{
				return LocakableUtils.IsUnlocked(contextAdsLocker);
			}
		}

		public int rewardedAdsCount
		{
			get
			{
				return _rewardedAdsCount;
			}
		}

		/// <summary>
		/// Example: with rows {0,3} and {5,2} and 7 sessions, the {5,2} row applies, so 2 races in
		/// a row are enough. With no matching row the threshold is 1. Before the first context ad
		/// of the run, the result is true regardless.
		/// </summary>
		public bool shouldShowAds
		{
			get
			{
				int sessions = Profile.instance.localSessionsCount;

				var sessBounds = contextAdsSessions.LastOrDefault(d => d.sessions <= sessions);

				int racesCount = sessBounds == null ? 1 : sessBounds.races;
				
				return _racesInRow >= racesCount || !_showedOnce;
			}
		}


		void Awake()
		{
			_adsManager = GetComponent<AdsManager>();
		}				

		public void ShowAds(AdsTargetInfo target, Vellatix.Server.ServerCommand command)
		{
			ShowAds(target, command, null);
		}

		public void ShowAds(AdsTargetInfo target, Vellatix.Server.ServerCommand command, Action adsFailed)
		{
			if (_showing)
			{
				Debug.LogWarning("Already showing");
				return;
			}

			// The command is tagged with the target name under adsTarget before the ad runs.
			command.options.Set("adsTarget", target.name);

			StartCoroutine(C_ShowAds(target, command, adsFailed));
		}

		System.Collections.IEnumerator C_ShowAds(AdsTargetInfo target, Vellatix.Server.ServerCommand command, Action adsFailed)
		{
			// Takes the first module whose IsAdsTargetReady returns true for this target.
			var adsModule = _adsManager.modules.FirstOrDefault(m => m.IsAdsTargetReady(target));

			if (adsModule == null)
			{
				Debug.LogError("No ads module for target: " + target);
				yield break;
			}

			var entry = _adsManager.GetTargetEnrty(target);

			// A target still on cooldown ends the coroutine before any state or UI is touched.
			if (!entry.canUseAttempt)
			{
				Debug.LogError("Ads target cooldown");
				yield break;
			}

			// Set only after both checks pass, so the early exits leave _showing false.
			_showing = true;
			
			GUIPopups.instance.Show(loadingPopup);
			
			MusicUtils.MuteMusic();
			
			yield return adsModule.ShowAdsTarget(target);

			MusicUtils.UnmuteMusic();

			// Depends on OnAdsShowed having stored the result while the module's show coroutine
			// ran.
			bool success = _currentResult.success;

			if (success)
			{
				// The server command runs only on success, and the popup stays up until it
				// finishes.
				yield return command.start();
			}
			else
			{
				Debug.Log("Ads canceled");

				adsFailed.SafeInvoke();
			}

			GUIPopups.instance.Hide(loadingPopup);

			_showing = false;

			_currentResult = null;

			// Fires for both successful and failed ads, after the popup is hidden.
			adsRewardClaimed.SafeInvoke(target);

			if (success)
			{
				_rewardedAdsCount++;

				// Persists the new count through Save.
				this.SaveSettings(Save);

				rewardedAdsShowed.SafeInvoke();
			}
		}

		/// <summary>
		/// Returns false with a null coroutine when an ad is already showing; otherwise the caller
		/// can yield on the returned coroutine.
		/// </summary>
		public bool ShowContextAds(out Coroutine coroutine)
		{
			coroutine = null;

			if (_showing)
			{
				Debug.LogWarning("Already showing");
				return false;
			}

			coroutine = StartCoroutine(C_ShowContextAds());

			return true;
		}

		System.Collections.IEnumerator C_ShowContextAds()
		{
			var adsModule = _adsManager.modules.FirstOrDefault(m => m.canShowContextAds);

			if (adsModule == null)
			{
				Debug.LogWarning("No ads module for context ads");
				yield break;
			}

			_showing = true;
			
			GUIPopups.instance.Show(loadingPopup);

			// The race counter is reset when the context ad starts, not after it finishes.
			_racesInRow = 0;

			_showedOnce = true;
			
			yield return adsModule.ShowContextAds();
			
			GUIPopups.instance.Hide(loadingPopup);

			_showing = false;

			contextAdsShowed.SafeInvoke();
		}


		void OnEnable()
		{
			AdsModule.adsShowed += OnAdsShowed;

			ServerProfile.profileChanged += OnProfileChanged;

			Ride.rideFinish += OnRideFinish;

			App.reloadSettings += OnReloadSettings;
		}

		void OnDisable()
		{
			AdsModule.adsShowed -= OnAdsShowed;

			ServerProfile.profileChanged -= OnProfileChanged;

			Ride.rideFinish -= OnRideFinish;

			App.reloadSettings -= OnReloadSettings;
		}

		void OnAdsShowed(AdsResult result)
		{
			_currentResult = result;

			if (result.success)
			{
				adsShowedSuccess.SafeInvoke(result.target);
			}
		}

		void OnProfileChanged()
		{
			Profile profile = Profile.instance;

			int proPoints = GameCountersUtils.GetCount(profile.proAccountLevelInfo.expInfo);

			_hasProAccountPoints = proPoints > 0;

			// Runs only on the first profile: if ads are still locked, _showedOnce becomes true,
			// so shouldShowAds waits for the race threshold. If ads are unlocked, the first check
			// returns true.
			if (!_hasData)
			{
				_showedOnce = !adsUnlocked;
			}

			_hasData = true;
		}

		void OnRideFinish()
		{
			if (adsUnlocked)
			{
				_racesInRow++;
			}
		}

		void OnReloadSettings()
		{
			this.LoadSettings(Load);
		}
		
		void Load(Json.Hash data)
		{
			_rewardedAdsCount = data.GetInt32("rewardedAdsCount", 0);
		}
		
		void Save(Json.Hash data)
		{
			data.Set("rewardedAdsCount", _rewardedAdsCount);
		}

		public void CheckContextAdsEnabled()
		{
			var platformAds = AppModules.GetInstance<PlatformAds>();

			// A missing PlatformAds module counts as ads enabled.
			_platformAdsEnabled = platformAds == null || platformAds.adsEnabled;

			checkAdsEnabledFinished.SafeInvoke();
		}
	}
}
