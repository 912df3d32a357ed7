/*
 * Reports whether the current ride is a BaseRideNetwork whose level entry info is among
 * targetLevels. No ride, another ride type, or a null info gives false.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class RideCheckCurrentLevelInfo : MonoBehaviour
	{
		public DBItem[] targetLevels;

		public bool correctLevel
		{
			get
			{
				var baseRideNetwork = Ride.instance as BaseRideNetwork;
				var currentLevel = baseRideNetwork == null ? null : baseRideNetwork.levelEntry.info;
				return currentLevel != null && targetLevels.Contains<object>(currentLevel);
			}
		}
	}
}
