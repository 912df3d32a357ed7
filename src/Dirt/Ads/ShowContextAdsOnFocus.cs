/*
 * Starts the configured show-ads app action when the app resumes from a pause, but only if at
 * least focusCooldown seconds of real time have passed since the pause.
 */
using UnityEngine;
using Vellatix.Json;
using Vellatix.Solo;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Ads
{
	public class ShowContextAdsOnFocus : MonoBehaviour
	{
		public float						focusCooldown;

		public AppActionInfo				showAdsAction;


		float								_nextShowAt;

		bool								_paused;


		void OnEnable()
		{
			App.appPaused += OnAppPaused;

			App.appUnpaused += OnAppUnpaused;
		}

		void OnDisable()
		{
			App.appPaused -= OnAppPaused;

			App.appUnpaused -= OnAppUnpaused;
		}						

		void OnAppPaused()
		{
			// Example: with focusCooldown 30 and a pause at 100 s, resuming at 120 s shows
			// nothing, while resuming at 130 s or later shows ads.
			_nextShowAt = Time.realtimeSinceStartup + focusCooldown;

			_paused = true;
		}

		void OnAppUnpaused()
		{
			// _paused ignores an unpause that had no pause before it.
			if (_paused && Time.realtimeSinceStartup >= _nextShowAt)
			{
				ShowAds();
			}

			_paused = false;
		}

		public void ShowAds()
		{
			AppModules.GetInstance<AppActions>().StartAction(showAdsAction, false, null);
		}
	}
}
