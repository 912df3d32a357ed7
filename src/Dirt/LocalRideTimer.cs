/*
 * Supplies the ride clock from Unity's scene time in seconds.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	public class LocalRideTimer : RideTimer
	{
		public override double timer { get { return Time.time; } }
	}
}
