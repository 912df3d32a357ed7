/*
 * Adapts Appnext rewarded-video targets to the AdsModule base. Initialize gathers every
 * AppnextAdsTarget among the children into a dictionary keyed by its target info, and readiness
 * checks and shows look the target up there. The child's show callback is reported through
 * OnAdsShowed, with canceled set whenever success is false.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Ads.Appnext
{
    public class AdsModuleAppnext : AdsModule
    {
        private Dictionary<AdsTargetInfo, AppnextAdsTarget> _adsTargets = new Dictionary<AdsTargetInfo, AppnextAdsTarget>();
        private bool _initialized;

        public override bool isInitialized
        {
            get { return _initialized; }
        }

        public override bool adsShowing
        {
            get { return _adsTargets.Any(p => p.Value.showing); }
        }

        public override void Initialize()
        {
            // Two children with equal targetInfo make Dictionary.Add throw, so each target must
            // appear only once.
            foreach (var child in GetComponentsInChildren<AppnextAdsTarget>())
                _adsTargets.Add(child.targetInfo, child);

            _initialized = true;
        }

        public override bool IsAdsTargetReady(AdsTargetInfo target)
        {
            var adsTarget = _adsTargets.GetValue(target);
            return adsTarget != null && adsTarget.ready;
        }

        protected override void PlatformShowAds(AdsTargetInfo target)
        {
            var adsTarget = _adsTargets.GetValue(target);
            adsTarget.ShowAds((result) =>
            {
                OnAdsShowed(new AdsResult { target = target, success = result, canceled = !result });
            });
        }
    }
}
