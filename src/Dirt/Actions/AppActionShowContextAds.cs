/*
 * Coroutine action that refreshes the context-ads flag, then shows a context ad only when ads are
 * enabled and unlocked and either forced or due. It waits until the ad finishes.
 */
using Vellatix.Dirt.Ads;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowContextAds : AppActionCoroutine
	{
		public bool		force;

		protected override IEnumerator C_Action()
		{
			GameAds		gameAds = AppModules.GetInstance<GameAds>();
			gameAds.CheckContextAdsEnabled();

			bool		canShow = gameAds.contextAdsEnabled && 
				gameAds.adsUnlocked && (force || gameAds.shouldShowAds);

			Coroutine	coroutine;
			if (canShow && gameAds.ShowContextAds(out coroutine))
			{
				this.Log("Show context ads");
				yield return coroutine;
				this.Log("Context ads showed");
			}
		}
	}
}
