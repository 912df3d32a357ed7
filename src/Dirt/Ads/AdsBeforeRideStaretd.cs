/*
 * Puts a nitro ad popup in front of starting a playable. BeforePlay shows the popup unless the
 * player already holds nitro or a discard delay is still running; otherwise it starts play
 * directly. DiscardAds moves the delay forward and saves it through settings, and reloadSettings
 * restores it while the component is enabled.
 */
using UnityEngine;
using System;
using Vellatix.Json;

namespace Vellatix.Dirt.Ads
{
	public class AdsBeforeRideStaretd : MonoBehaviour
	{	
		public GameCounterInfo		nitroInfo;
		public GUIPopupInfo			nitroPopupInfo;
		public AdsTargetInfo		nitroAdsTargetInfo;
		public float				delayOnDiscard;		

		DateTime					_delayFinishedAt;

		void OnEnable()
		{
			App.reloadSettings += OnReloadSettings;
		}

		void OnDisable()
		{
			App.reloadSettings -= OnReloadSettings;
		}

		public void BeforePlay(IPlayableInfo info)
		{
			if (CanShowNitroAds())
			{
				GUIPopups.instance.Show(nitroPopupInfo, ShowOptions.Force, info);
			}
			else
			{
				info.GetModule().Play(info);
			}
		}

		bool CanShowNitroAds()
		{	
			if (GameCountersUtils.GetCount(nitroInfo) > 0)
			{
				//already have nitro
				return false;
			}

			if (SyncTime.utcTimer.now < _delayFinishedAt)
			{
				//Still on delay
				return false;
			}

			return true;
		}

		public void DiscardAds(IPlayableInfo info)
		{
			// With delayOnDiscard 300, a discard at time T blocks the popup until T plus 300
			// seconds. The default DateTime from Load means no delay.
			_delayFinishedAt = SyncTime.utcTimer.now.AddSeconds(delayOnDiscard);
			this.SaveSettings(Save);			
		}

		void OnReloadSettings()
		{
			this.LoadSettings(Load);
		}

		void Save(Vellatix.Json.Hash settings)
		{
			settings.Set("delayFinishedAt", _delayFinishedAt);
		}

		void Load(Vellatix.Json.Hash settings)
		{
			_delayFinishedAt = settings.GetDateTime("delayFinishedAt", default(DateTime));
		}
	}
}
