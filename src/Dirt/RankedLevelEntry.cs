/*
 * Holds the player's state for one ranked level: its rating, last ride time, points and a
 * pending-reward flag, all filled by Reload from server profile data. The constructor builds one
 * LevelRankEntry per PlayerRankInfo in the database. currentRankEntry maps the current rating onto
 * that table. The interface members forward to the level info or to the RankedLevels module.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Vellatix.Dirt {
	/// <summary>
	/// Объект уровня соревнования
	/// </summary>
	public class RankedLevelEntry : DBItemEntry<RankedLevelInfo>, IPlayableBaseEntry, IPlayableScoreEntry, IRewardableTargetEntry {
		public int currentRating;
		public DateTime lastRide;
		public int currentPoints;
		
		bool _hasReward;

		LevelRankEntry[] _rankEntries;
		/// <summary>
		/// Keyed by rank for currentRankEntry lookups, while _rankEntries holds the same entries as
		/// an array built once for ranks.
		/// </summary>
		Dictionary<PlayerRankInfo, LevelRankEntry> _ranks 
			= new Dictionary<PlayerRankInfo, LevelRankEntry>();


		public RankedLevelEntry(RankedLevelInfo info) : base(info) { 
			// Dictionary.Add throws if the database yields the same rank twice, so each
			// PlayerRankInfo must be unique.
			foreach(var rank in DB.GetItems<PlayerRankInfo>())
				_ranks.Add(rank, new LevelRankEntry(rank, this));

			_rankEntries = _ranks.Values.ToArray();
		}

		IPlayableInfo IPlayableBaseEntry.info { get { return info; } }		
		bool IPlayableBaseEntry.useProfileBikeAndRider { get { return true; } }
		string IPlayableBaseEntry.title { get { return info.GetTitle(); } }
		IPriceable IPlayableBaseEntry.priceSource { get { return info; } }
		ILockable IPlayableBaseEntry.lockSource { get { return info; } }
		int IPlayableScoreEntry.currentPoints { get { return currentPoints; } }
		int IPlayableScoreEntry.pointsToComplete { get { return info.pointsToComplete; } }
		/// <summary>
		/// The point type comes from the shared RankedLevels module rather than the level, so it is
		/// the same for every ranked level.
		/// </summary>
		PointType IPlayableScoreEntry.pointType { get { return AppModules.GetInstance<RankedLevels>().pointsType; } }
		int[] IPlayableScoreEntry.pointsPerPlace { get { return info.pointsPerPlace; } }
		IRewardableTarget IRewardableTargetEntry.info { get { return info; } }

		public LevelRankEntry[] ranks { get { return _rankEntries; } }
		/// <summary>
		/// Turns the rating into a rank with GetRank, then looks that rank up in the table built by
		/// the constructor.
		/// </summary>
		public LevelRankEntry currentRankEntry { get { return _ranks.GetValue(currentRating.GetRank()); } }
		public int index { get { return info.index; } }
		public BikeInfo[] bikes { get { return sceneInfo.bikes; } }
		/// <summary>
		/// Ranked levels offer no free bikes; this is always an empty array.
		/// </summary>
		public BikeInfo[] freeBikes { get { return ArrayUtils.EmptyArray<BikeInfo>(); } }
		public int minBikePower { get { return info.minBikePower; } }
		public bool canPlay { get { return info.IsUnlocked(); } }
		public RideSceneInfo sceneInfo { get { return info.sceneInfo; } }
		public bool hasReward { get { return _hasReward; } }


		/// <summary>
		/// Each value is read under a key from GetItemKey, with 0, a default DateTime and false
		/// passed as fallbacks, so a profile without these keys starts at rating 0, points 0 and no
		/// reward.
		/// </summary>
		public void Reload(ServerProfileData data) {
			currentRating = data.GetInt32(GetItemKey("rating"), 0);
			lastRide = data.GetDateTime(GetItemKey("lastRide"), new DateTime());
			currentPoints = data.GetInt32(GetItemKey("points"), 0);
			_hasReward = data.GetBool(GetItemKey("hasReward"), false);
		}
	}
}
