/*
 * Shows or hides a banner to match the current GUI state. Frame and popup changes restart a
 * coroutine that waits for end of frame. It then picks the first placement whose frames include
 * the current frame and whose popup list covers every ready or showing popup. A placement change
 * or a profile change re-evaluates whether a banner is needed and drives the first banner-capable
 * module.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
	public class AdsBannerManager : MonoBehaviour
	{
		[System.Serializable]
		public class PlacementData
		{
			public	string				placementName;
			public	GUIFrameInfo[]		frames;
			public	GUIPopupInfo[]		popups;
		}

		public PlacementData[]		placements;		
		
		bool						_showed;
		string						_currentPlacementName;

		void OnEnable()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnFrameChnaged;
			GUIModule<GUIFrameInfo>.beforeHide += OnFrameChnaged;
			GUIModule<GUIPopupInfo>.beforeShow += OnPopupChanged;
			GUIModule<GUIPopupInfo>.afterHide += OnPopupChanged;
			ServerProfile.profileChanged += RefreshBannerState;
		}

		void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnFrameChnaged;
			GUIModule<GUIFrameInfo>.beforeHide -= OnFrameChnaged;
			GUIModule<GUIPopupInfo>.beforeShow -= OnPopupChanged;
			GUIModule<GUIPopupInfo>.afterHide -= OnPopupChanged;
			ServerProfile.profileChanged -= RefreshBannerState;
		}

		void OnFrameChnaged(GUIFrameInfo item)
		{
			this.RestartCoroutine(C_RefershGuiState);
		}
		
		void OnPopupChanged(GUIPopupInfo item)
		{
			this.RestartCoroutine(C_RefershGuiState);
		}

		static bool CheckPlacementFrames(GUIFrameInfo[] frames)
		{
            return frames.Contains(GUIFrames.instance.GetCurrentFrameInfo());
		}

		static bool CheckPlacementPopups(GUIPopupInfo[] popups)
		{
            // With no ready or showing popups, All returns true, so the placement then depends
            // only on its frames; otherwise every open popup must be listed.
            return GUIPopups.instance.GetCurrentPopups(i => i == GUIModuleState.Ready || i == GUIModuleState.Showing).All(p => popups.Contains(p.info));
		}

		static bool CanUsePlacement(PlacementData data)
		{
			return CheckPlacementFrames(data.frames) && CheckPlacementPopups(data.popups);
		}

		string GetCurrentPlacement()
		{
			// Earlier placements in the array take priority.
			return placements.FirstOrDefault(CanUsePlacement).SafeGet(i => i.placementName);
		}

		IEnumerator C_RefershGuiState()
		{
			yield return new WaitForEndOfFrame();
			string oldPlacement = _currentPlacementName;
			string newPlacement = GetCurrentPlacement();

			if (oldPlacement == newPlacement)
			{
				yield break;
			}

			_currentPlacementName = newPlacement;
			RefreshBannerState();			
		}

		bool NeedBanner()
		{
			Ads.GameAds	gameAds = AppModules.GetInstance<Ads.GameAds>();
			return gameAds.commonAdsEnabled && !string.IsNullOrEmpty(_currentPlacementName);
		}

		public void RefreshBannerState()
		{
			bool need = NeedBanner();

			// _showed holds the last applied state, so repeated refreshes make no redundant show
			// or hide calls. It stays unchanged when no banner module exists, which lets a later
			// refresh try again.
			if (need == _showed)
				return;

			Ads.AdsManager	adsManager = AppModules.GetInstance<Ads.AdsManager>();

			if (!adsManager.hasBannerAdsModule)
				return;

			Ads.AdsModule	bannerModule = adsManager.modules.FirstOrDefault(i => i.canShowBannerAds);

			if (bannerModule == null)
				return;

			if (need)
			{
				bannerModule.ShowBanner(_currentPlacementName);
			}
			else
			{
				bannerModule.HideBanner();
			}

			_showed = need;
		}
	}
}
