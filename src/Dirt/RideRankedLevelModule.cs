/*
 * On ranked levels only, records the player's leaderboard position and rating at ride start, and
 * again when the local player gets rewards. The values feed the rating and position change
 * properties.
 */
using System;
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt {
	/// <summary>
	/// Модуль заезда для уровен соревнований
	/// </summary>
	public class RideRankedLevelModule : MonoBehaviour {
		public LeaderboardTypeInfo leaderboardTypeInfo;
		
		public int myPositionAtStart { get; private set; }
		public int myRatingAtStart { get; private set; }
		public int myPositionAtFinish { get; private set; }
		public int myRatingAtFinish { get; private set; }
		public int deltaRating { get { return myRatingAtFinish - myRatingAtStart; } }
		public bool hasDeltaRating { get { return deltaRating != 0; } }
		public bool hasPositionChange {
			// Positions of zero or below count as unknown, so no change is reported until both
			// coroutine loads have set positive values.
			get { return myPositionAtStart > 0 && myPositionAtFinish > 0 && myPositionAtStart != myPositionAtFinish; }
		}

		public BaseRideNetwork ride { get { return (BaseRideNetwork)Ride.instance; } }
		public RankedLevelEntry levelEntry { get { return ride.levelEntry as RankedLevelEntry; } }
		/// <summary>
		/// Every ranked access is guarded by this check, because levelEntry is null when the ride's
		/// level is not ranked.
		/// </summary>
		public bool isRating { get { return ride.levelEntry.info is RankedLevelInfo; } }

		void OnEnable() {
			RideReward.localPlayerGetRewards += OnLocalPlayerGetRewards;
		}

		void OnDisable() {
			RideReward.localPlayerGetRewards -= OnLocalPlayerGetRewards;
		}

		void Start() {
			if(isRating) {
				StartCoroutine(C_RefreshPosition(p => myPositionAtStart = p));
				// The rating is read right away, but the position arrives later from the
				// coroutine; e.g. a rating of 1200 at start and 1250 at finish gives deltaRating
				// 50.
				myRatingAtStart = levelEntry.currentRating;
			}
		}

		IEnumerator C_RefreshPosition(Action<int> callback) {
			var leaderboardInfo =
				GameDBUtils.FindItem<LevelLeaderboardInfo>(
					l => l.type == leaderboardTypeInfo && (object)l.levelInfo == (object)ride.levelEntry.info);
			
			var leaderboard = (GameLeaderboardLevel)AppModules.GetInstance<GameLeaderboards>().GetLeaderboard(leaderboardInfo);
			yield return leaderboard.LoadMyPosition();
			callback.SafeInvoke(leaderboard.myPosition);
		}

		void OnLocalPlayerGetRewards() {
			if(isRating) {
				StartCoroutine(C_RefreshPosition(p => myPositionAtFinish = p));
				myRatingAtFinish = levelEntry.currentRating;
			}
		}
	}
}
