/*
 * Shows how the local player's global ranked rating, leaderboard position, rank and division
 * changed over a ride. It reads start and finish values from the RideGlobalRankedLevelModule found
 * under the ride. Rank and division are derived from the ratings through PlayerRankUtils. OnShow
 * must run before any property is read, because every property goes through the cached module.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	public class GUIViewRideGlobalRankedLevelModule : GUIView
	{
		/// <summary>
		/// Assigned in OnShow from the current ride's children, and read by every property in this
		/// class.
		/// </summary>
		private RideGlobalRankedLevelModule _module;

		#region Properties - Points

		public int myRatingAtStart
		{
			get { return _module.myRatingAtStart; }
		}

		public int myRatingAtFinish
		{
			get { return _module.myRatingAtFinish; }
		}

		public int deltaRating
		{
			get { return _module.deltaRating; }
		}

		public bool hasDeltaRating
		{
			get { return _module.hasDeltaRating; }
		}

		public bool loseRating
		{
			// Loss and gain both require the module to report a delta. Equal start and finish
			// ratings count as neither.
			get { return hasDeltaRating && myRatingAtFinish < myRatingAtStart; }
		}

		public bool earnRating
		{
			get { return hasDeltaRating && myRatingAtFinish > myRatingAtStart; }
		}

		#endregion

		#region Properties - Position

		public int myPositionAtStart
		{
			get { return _module.myPositionAtStart; }
		}

		public int myPositionAtFinish
		{
			get { return _module.myPositionAtFinish; }
		}

		public bool hasPositionChange
		{
			get { return _module.hasPositionChange; }
		}

		public bool losePositon
		{
			// Lower position numbers are better, so going from 12 to 15 is a loss and from 15 to
			// 12 is a gain.
			get { return hasPositionChange && myPositionAtFinish > myPositionAtStart; }
		}

		public bool earnPostion
		{
			get { return hasPositionChange && myPositionAtFinish < myPositionAtStart; }
		}

		#endregion

		#region Properties - Rank

		public PlayerRankInfo rankAtStart
		{
			get { return PlayerRankUtils.GetRank(myRatingAtStart); }
		}

		public PlayerRankInfo rankAtFinish
		{
			get { return PlayerRankUtils.GetRank(myRatingAtFinish); }
		}

		public float rankProgressAtStart
		{
			get { return PlayerRankUtils.GetCurrentRankProgress(myRatingAtStart); }
		}

		/// <summary>
		/// When the rank changes, the bar ends at the edge of the starting rank instead of showing
		/// progress inside the new one. A gain fills it to 1 and a loss empties it to 0. For
		/// example, a rise from 0.8 into the next rank reports 1.
		/// </summary>
		public float rankProgressAtFinish
		{
			get
			{
				if (loseRank)
				{
					return 0f;
				}
				if (earnRank)
				{
					return 1f;
				}
				return PlayerRankUtils.GetCurrentRankProgress(myRatingAtFinish);
			}
		}

		public bool rankChanged
		{
			// Compared with !=, so it follows the equality that PlayerRankInfo defines.
			get { return rankAtStart != rankAtFinish; }
		}

		public bool loseRank
		{
			// A rank change alone does not say which way it went, so the direction comes from the
			// rating comparison.
			get { return rankChanged && loseRating; }
		}

		public bool earnRank
		{
			get { return rankChanged && earnRating; }
		}

		#endregion

		#region Properties - Division

		public PlayerDivisionInfo divisionAtStart
		{
			get { return PlayerRankUtils.GetDivision(myRatingAtStart); }
		}

		public PlayerDivisionInfo divisionAtFinish
		{
			get { return PlayerRankUtils.GetDivision(myRatingAtFinish); }
		}

		public float divisionProgressAtStart
		{
			get { return PlayerRankUtils.GetDivisionProgress(divisionAtStart, myRatingAtStart); }
		}

		/// <summary>
		/// Same clamping rule as the rank bar: a division gain reports 1, a loss reports 0, and
		/// otherwise it reports progress within the finishing division.
		/// </summary>
		public float divisionProgressAtFinish
		{
			get 
			{
				if (loseDivision)
				{
					return 0f;
				}
				if (earnDivision)
				{
					return 1f;
				}
				return PlayerRankUtils.GetDivisionProgress(divisionAtFinish, myRatingAtFinish);
			}
		}

		public bool divisionChanged
		{
			get { return divisionAtStart != divisionAtFinish; }
		}

		public bool loseDivision
		{
			get { return divisionChanged && loseRating; }
		}

		public bool earnDivision
		{
			get { return divisionChanged && earnRating; }
		}

		#endregion

		#region Overrides

		protected override void OnShow ()
		{
			_module = Ride.instance.GetComponentInChildren<RideGlobalRankedLevelModule>();
		}

		#endregion
	}
}
