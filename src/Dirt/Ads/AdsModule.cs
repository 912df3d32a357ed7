/*
 * Base ads provider whose virtual Platform methods are meant for per-platform overrides. The
 * defaults report a successful ad at once, report no ready targets, refuse context and banner ads,
 * and do nothing for banners.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt.Ads
{
	public class AdsModule : MonoBehaviour
	{		
		#region Ads showing result
		/// <summary>
		/// Static events, so subscribers hear results from every module instance.
		/// </summary>
		public static event Action<AdsResult> adsShowed;

		public static event Action contextAdsShowed;

		#endregion

		AdsTargetInfo			_currentTarget;
		bool					_showing;

		#region Public interface
		public virtual bool		isInitialized { get { return true; } }
		public virtual bool		adsShowing { get { return false; } }
		public AdsTargetInfo	currentTarget { get { return _currentTarget; } }	
		public virtual bool		canShowContextAds { get { return false; } }
		public virtual bool		canShowBannerAds { get { return false; } }
		#endregion

		public virtual void		Initialize()
		{}

		/// <summary>
		/// The flag is set before the platform call, so the returned wait covers the whole show.
		/// With the default implementation it is already cleared when the wait starts.
		/// </summary>
		public Coroutine ShowAdsTarget(AdsTargetInfo target)
		{
			_currentTarget = target;
			_showing = true;
			PlatformShowAds(target);

			return this.WaitWhile(a => a._showing);
		}

		public virtual bool IsAdsTargetReady(AdsTargetInfo target)
		{
			return false;
		}

		#region Logic with platform

		protected virtual	void PlatformShowAds(AdsTargetInfo target)		
		{
			//debug stub
			AdsResult	result = new AdsResult();

			result.target = currentTarget;
			result.success = true;

			OnAdsShowed(result);
		}

		/// <summary>
		/// Overrides must call this when an ad ends; otherwise _showing stays true and
		/// ShowAdsTarget's wait does not end.
		/// </summary>
		protected void OnAdsShowed(AdsResult result)	
		{
			_currentTarget = null;
			_showing = false;
			adsShowed.SafeInvoke(result);
		}
		#endregion

		#region Context ads
		public Coroutine ShowContextAds()
		{
			_showing = true;
			PlatformShowContextAds();

			return this.WaitWhile(i => i._showing);
		}

		protected virtual void PlatformShowContextAds()
		{
			OnContextAdsShowed();
		}

		/// <summary>
		/// Same completion rule as OnAdsShowed, applied to context ads.
		/// </summary>
		protected void OnContextAdsShowed()
		{
			_showing = false;
			contextAdsShowed.SafeInvoke();
		}
		#endregion

		#region Banner ads
		public void ShowBanner(string placementName)
		{
			PlatformShowBanner(placementName);
		}

		protected virtual void PlatformShowBanner(string placementName)
		{

		}

		public void HideBanner()
		{
			PlatformHideBanner();
		}
		
		protected virtual void PlatformHideBanner()
		{

		}

		#endregion
	}
}
