/*
 * After each ads-enabled check, sets custom dimension 01 to adsDimension when a GameAds module
 * exists and context ads are on, and to noAdsDimension otherwise.
 */
namespace Vellatix.Dirt
{
    using Vellatix.Dirt.Ads;
    using GameAnalyticsSDK;
    using System;
    using UnityEngine;

    public class GameAnalyticsAds : MonoBehaviour
    {
        public string adsDimension;
        public string noAdsDimension;
        private void CheckDimension01()
        {
            // Without a GameAds module the dimension stays noAdsDimension.
            string customDimension01 = noAdsDimension;
            GameAds ads = AppModules.GetInstance<GameAds>();
            if ((ads != null) && ads.contextAdsEnabled)
            {
                customDimension01 = adsDimension;
            }
            Debug.Log("GA dimension01: " + customDimension01);
            GameAnalytics.SetCustomDimension01(customDimension01);
        }

        private void OnDisable()
        {
            GameAds.checkAdsEnabledFinished -= this.CheckDimension01;
        }

        /// <summary>
        /// The dimension is set only when the check event fires while this component is enabled.
        /// </summary>
        private void OnEnable()
        {
            GameAds.checkAdsEnabledFinished += this.CheckDimension01;
        }
    }
}
