/*
 * DB record of which ad kinds a module supports and whether it loads.
 */
using UnityEngine;

namespace Vellatix.Dirt.Ads
{
	public class AdsModuleInfo : DBItem
	{
		public bool	rewardedAds;
		public bool	contextAds;
		public bool	bannerAds;
		public bool  enabled = true;
	}
}
