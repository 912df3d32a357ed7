/*
 * Exposes the level entry and its info for the current ride when that ride is a BaseRideNetwork.
 * The view stays disabled for other ride types or when there is no ride.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewRidePlayableEntry : GUIView
	{
		public BaseRideNetwork ride
		{
			// The as-cast yields null for rides of other types, which sourceEnabled below relies
			// on.
			get { return Ride.instance as BaseRideNetwork; }
		}

		public override bool sourceEnabled
		{
			get { return base.sourceEnabled && ride != null; }
        }

		public IPlayableBaseEntry currentLevel
		{
			get { return ride.levelEntry; }
		}
		
		public IPlayableInfo currentLevelInfo
		{
			get { return currentLevel.info; }
        }

    }
}
