/*
 * Hook for whether the platform allows ads; the base allows them, and GameAds treats a missing
 * instance the same way.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class PlatformAds : MonoBehaviour
	{
		public virtual bool		adsEnabled { get { return true; } }
	}
}
