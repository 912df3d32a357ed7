/*
 * Holds the runtime state of one storyline level and exposes its definition through the playable,
 * completable and score interfaces. Progress is not stored per level: the pack entry keeps the
 * current level index and that level's points. Reload works out this level's completed flag and
 * points from those values. Initialize links the neighboring level entries through the module once
 * all entries exist. Attempts and replay are switched off, so those members return false or zero.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    public class StorylineLevelEntry : DBItemEntry<StorylineLevelInfo>, IPlayableEntry, ICompletableEntry, IPlayableScoreEntry
    {
        /// <summary>
        /// The owning stage; its packEntry supplies currentLevelIndex and currentLevelPoints.
        /// </summary>
        public readonly StorylineStageEntry stageEntry;
        public StorylineLevelEntry prevLevelEntry;
        public StorylineLevelEntry nextLevelEntry;

        int _currentPoints;
        bool _completed;

        public int currentPoints
        {
            get
            {
                return _currentPoints;
            }
        }

        public bool isCurrentLevel
        {
            get
            {
                // Compares the pack's current index with info.index, not with localIndex.
                return stageEntry.packEntry.currentLevelIndex == info.index;
            }
        }

        public bool completed
        {
            get
            {
                return _completed;
            }
        }

        ICompletable ICompletableEntry.info
        {
            get
            {
                return info;
            }
        }

        IPlayableInfo IPlayableBaseEntry.info
        {
            get
            {
                return info;
            }
        }

        public int index
        {
            get
            {
                return info.index;
            }
        }

        public BikeInfo[] bikes
        {
            get
            {
                // The bike list comes from the ride scene, while freeBikes comes from the level
                // itself.
                return sceneInfo.bikes;
            }
        }

        public BikeInfo[] freeBikes
        {
            get
            {
                return info.freeBikes;
            }
        }

        public int minBikePower
        {
            get
            {
                return info.minBikePower;
            }
        }

        public bool canPlay
        {
            get
            {
                // The level must be both unlocked and not yet completed. Since canReplay is false,
                // a finished level cannot be started again.
                return info.IsUnlocked() && info.IsUncompleted();
            }
        }

        public bool canReplay
        {
            get
            {
                return false;
            }
        }

        public RideSceneInfo sceneInfo
        {
            get
            {
                return info.sceneInfo;
            }
        }

        bool IPlayableBaseEntry.useProfileBikeAndRider
        {
            get
            {
                return true;
            }
        }

        string IPlayableBaseEntry.title
        {
            get
            {
                return info.GetTitle();
            }
        }

        PointType IPlayableScoreEntry.pointType
        {
            get
            {
                // All storyline levels share the Storyline module's point type.
                return AppModules.GetInstance<Storyline>().pointsType;
            }
        }

        int IPlayableScoreEntry.currentPoints
        {
            get
            {
                return currentPoints;
            }
        }
        
        int IPlayableScoreEntry.pointsToComplete
        {
            get
            {
                return info.pointsToComplete;
            }
        }

        IPriceable IPlayableBaseEntry.priceSource
        {
            get
            {
                return info;
            }
        }

        ILockable IPlayableBaseEntry.lockSource
        {
            get
            {
                return info;
            }
        }

        /// <summary>
        /// Read from info.IsCompleted(), not from the completed flag that Reload sets.
        /// </summary>
        bool IPlayableEntry.completedOnce
        {
            get
            {
                return info.IsCompleted();
            }
        }

        /// <summary>
        /// Attempts are off for storyline levels, so the attempt members below all return false or
        /// zero.
        /// </summary>
        public bool useAttempts
        {
            get
            {
                return false;
            }
        }

        bool IPlayableEntry.restorableAttempts
        {
            get
            {
                return false;
            }
        }

        float IPlayableEntry.secondsToNextAttempt
        {
            get
            {
                return 0;
            }
        }

        int IPlayableEntry.currentAttempts
        {
            get
            {
                return 0;
            }
        }

        int IPlayableEntry.maxAttempts
        {
            get
            {
                return 0;
            }
        }

        IRewardableSource IPlayableEntry.rewardsSource
        {
            get
            {
                return info;
            }
        }

        public int[] pointsPerPlace
        {
            get
            {
                return info.pointsPerPlace;
            }
        }

        public StorylineLevelEntry(StorylineLevelInfo info, StorylineStageEntry stageEntry) : base(info)
        {
            this.stageEntry = stageEntry;
        }

        /// <summary>
        /// data is not read; the result depends only on values the pack entry already holds.
        /// </summary>
        public void Reload(ServerProfileData data)
        {
            // Example with pack currentLevelIndex 5, currentLevelPoints 40 and pointsToComplete
            // 100: a level with index 3 is completed with 100 points, index 5 is current with 40,
            // and index 7 has 0.
            _completed = stageEntry.packEntry.currentLevelIndex > info.index;
            if (completed)
            {
                _currentPoints = info.pointsToComplete;
            }
            else if (isCurrentLevel)
            {
                _currentPoints = stageEntry.packEntry.currentLevelPoints;
            }
            else
            {
                _currentPoints = 0;
            }
        }
        
        public void Initialize(Storyline module)
        {
            // At either end of the chain, prev or next is null and that link stays null.
            if (info.prev != null)
            {
                prevLevelEntry = module.GetItemEntry(info.prev);
            }
            if (info.next != null)
            {
                nextLevelEntry = module.GetItemEntry(info.next);
            }
        }
    }
}
