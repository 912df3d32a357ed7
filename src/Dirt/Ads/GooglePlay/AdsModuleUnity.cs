/*
 * Serves ads through Unity Ads and maps each ad target to a placement zone through the zones
 * array. Readiness, show state and initialization are read straight from the Advertisement API.
 * Every show ends in AdCallbackhandler, which turns the ShowResult into an AdsResult for
 * OnAdsShowed.
 */
using UnityEngine;
using System.Linq;
using Vellatix.Dirt;
using UnityEngine.Advertisements;
using System;

namespace Vellatix.Dirt.Ads.GooglePlay
{
public class AdsModuleUnity : AdsModule
{
    public string appId;
    public bool testMode;
    public TargetZone[] zones;

    public override bool isInitialized
    {
        get { return Advertisement.isInitialized; }
    }

    public override bool adsShowing
    {
        get { return Advertisement.isShowing; }
    }

    public override bool IsAdsTargetReady(AdsTargetInfo target)
    {
        return Advertisement.IsReady(GetZone(target));
    }

    public string GetZone(AdsTargetInfo target)
    {
        // A target with no matching entry yields an empty string, and that string is then passed
        // to IsReady and Show as it is.
        var zone = zones.FirstOrDefault(z => z.target == target);
        return zone != null ? zone.zone : string.Empty;
    }

    public override void Initialize()
    {
        Advertisement.Initialize(appId, testMode);
    }

    protected override void PlatformShowAds(AdsTargetInfo target)
    {
        var options = new UnityEngine.Advertisements.ShowOptions();
        options.resultCallback = AdCallbackhandler;

        var zone = GetZone(target);
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
        else
        {
            // A zone that is not ready is reported as Failed at once, which gives success and
            // canceled both false.
            AdCallbackhandler(ShowResult.Failed);
        }
    }

    private void AdCallbackhandler(ShowResult result)
    {
        Debug.Log("Ads result: " + result);

        OnAdsShowed(new AdsResult()
        {
            target = currentTarget,
            success = result == ShowResult.Finished,
            canceled = result == ShowResult.Skipped
        });
    }

    [Serializable]
    public class TargetZone
    {
        public AdsTargetInfo target;
        public string zone;
    }
}
}
