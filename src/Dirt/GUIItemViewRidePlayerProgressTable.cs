/*
 * Places a ride player's marker on a results table by interpolating between two configured points
 * according to finishing position. First place maps to `to` and last place maps to `from`.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRidePlayerProgressTable : GUIItemView
	{
		#region Fields

		/// <summary>
		/// Set in the inspector: `from` is the spot for last place and `to` is the spot for first.
		/// </summary>
		public Vector3 from;
		public Vector3 to;

		#endregion

		#region Properties

		#region Properties - Player

		public IRidePlayer player
		{
			get { return GetItem<IRidePlayer>(); }
		}

		#endregion

		#region Properties - Position on table

		public int resultPosition
		{
			get { return player.stateData.rideResultPosition; }
		}

		public int bestResultPosition
		{
			get { return 1; }
		}

		public int worstResultPosition
		{
			// Worst place equals the number of players now in the ride.
			get { return Ride.instance.players.Count; }
		}

		public float resultPositionProgress
		{
			// The range runs from worst to best, so better places give larger values. With 4
			// players, position 1 gives 1, position 4 gives 0, and position 2 gives (2-4)/(1-4) ≈
			// 0.67. InverseLerp clamps to 0..1 and returns 0 when both ends are equal, as with a
			// single player.
			get { return Mathf.InverseLerp(worstResultPosition, bestResultPosition, resultPosition); }
		}

		public Vector3 position
		{
			get { return Vector3.Lerp(from, to, resultPositionProgress); }
		}
		#endregion
	
		#endregion
	}
}
