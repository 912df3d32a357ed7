/*
 * Pairs a loading-screen slot's preview with the ride player it shows.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideLoadingPlayer
	{
		public RideUnitLoading	unitLoading;
		public IRidePlayer		ridePlayer;
		public int		index;
	}
}
