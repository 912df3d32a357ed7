/*
 * Outcome of one ad show, passed to adsShowed subscribers.
 */
using UnityEngine;

namespace Vellatix.Dirt.Ads
{
	public class AdsResult
	{
		public AdsTargetInfo	target;
		public bool				success;
		public bool				canceled;
	}
}
