/*
 * Adapts a single point level to the playable, completable and score interfaces. Its state is
 * derived from the counters of the owning slot. Reload caches whether the level is completed and
 * how many points it has. Attempts and replays are switched off, and most other members forward to
 * the level info.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointLevelEntry : DBItemEntry<BikePointLevelInfo>, IPlayableEntry, ICompletableEntry, IPlayableScoreEntry, IPlayableBaseEntry
	{
		/// <summary>
		/// Gives access back to the stage, and through it to the slot, whose currentLevelIndex and
		/// currentLevelPoints drive this level's state.
		/// </summary>
		public readonly BikePointStageEntry stageEntry;

		private int _currentPoints;
		private bool _completed;
		
		public BikePointLevelEntry (BikePointLevelInfo info, BikePointStageEntry stageEntry) : base (info)
		{
			this.stageEntry = stageEntry;
		}
		
		
		public int currentPoints {
			get {
				return _currentPoints;
			}
		}
		
		/// <summary>
		/// Computed live from the slot rather than cached, so it changes as soon as the slot
		/// reloads.
		/// </summary>
		public bool isCurrentLevel {
			get {
				return stageEntry.slotEntry.currentLevelIndex == info.index;
			}
		}
		
		public bool completed {
			get {
				return _completed;
			}
		}
		
		
		ICompletable ICompletableEntry.info {
			get {
				return info;
			}
		}
		
		IPlayableInfo IPlayableBaseEntry.info {
			get {
				return info;
			}
		}
		
		
		
		public int index {
			get {
				return info.index;
			}
		}
		
		public RideSceneInfo sceneInfo {
			get {
				return info.sceneInfo;
			}
		}
		
		/// <summary>
		/// Depends only on the info's lock and completion checks, not on the cached _completed
		/// flag.
		/// </summary>
		public bool canPlay {
			get {
				return info.IsUnlocked () && info.IsUncompleted ();
			}
		}
		
		public int minBikePower {
			get {
				return info.minBikePower;
			}
		}
		
		
		public BikeInfo[] bikes {
			get {
				return info.bikes;
			}
		}
		
		/// <summary>
		/// Always an empty array, so this level never offers free bikes.
		/// </summary>
		public BikeInfo[] freeBikes {
			get {
				return ArrayUtils.EmptyArray<BikeInfo> ();
			}
		}
		
		bool IPlayableEntry.canReplay {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Reads completion through the info, while completed returns the value cached by Reload.
		/// </summary>
		bool IPlayableEntry.completedOnce {
			get {
				return info.IsCompleted ();
			}
		}
		
		bool IPlayableEntry.useAttempts {
			get {
				return false;
			}
		}
		
		bool IPlayableEntry.restorableAttempts {
			get {
				return false;
			}
		}
		
		int IPlayableEntry.currentAttempts {
			get {
				return 0;
			}
		}
		
		int IPlayableEntry.maxAttempts {
			get {
				return 0;
			}
		}
		
		float IPlayableEntry.secondsToNextAttempt {
			get {
				return 0f;
			}
		}
		
		IRewardableSource IPlayableEntry.rewardsSource {
			get {
				return info;
			}
		}
		
		bool IPlayableBaseEntry.useProfileBikeAndRider {
			get {
				return true;
			}
		}
		
		string IPlayableBaseEntry.title {
			get {
				return info.GetTitle ();
			}
		}
		
		IPriceable IPlayableBaseEntry.priceSource {
			get {
				return info;
			}
		}
		
		ILockable IPlayableBaseEntry.lockSource {
			get {
				return info;
			}
		}
		
		
		
		PointType IPlayableScoreEntry.pointType {
			get {
				// All levels report the same point type, taken from the BikeLevelPoints module
				// instance.
				return AppModules.GetInstance<BikeLevelPoints> ().pointsType;
			}
		}
		
		int IPlayableScoreEntry.currentPoints {
			get {
				return currentPoints;
			}
		}
		
		public int pointsToComplete {
			get {
				return info.pointsToComplete;
			}
		}
		
		public int[] pointsPerPlace {
			get {
				return info.pointsPerPlace;
			}
		}
		
		/// <summary>
		/// Must run after the slot has loaded its counters. info.index is compared with the
		/// slot-wide level index.
		/// </summary>
		public void Reload (ServerProfileData data)
		{
			// Example: with a slot currentLevelIndex of 3, levels with index 0 to 2 are completed,
			// level 3 is current and level 4 is neither.
			_completed = stageEntry.slotEntry.currentLevelIndex > info.index;
			
			if (completed) {
				// A completed level shows its full pointsToComplete whatever was stored, and a
				// level past the current one shows 0.
				_currentPoints = info.pointsToComplete;
			} else {
				if (isCurrentLevel) {
					_currentPoints = stageEntry.slotEntry.currentLevelPoints;
				} else {
					_currentPoints = 0;
				}
			}
			
		}

	}
}
