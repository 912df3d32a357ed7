/*
 * Pairs a storyline stage's database data (StorylineStageInfo) with its runtime state
 * (StorylineStageEntry). The entry builds one level entry per level. During Initialize it links to
 * the previous and next stage entries through the Storyline module. On Reload it marks itself
 * rewarded when the pack's current stage index is past its own index. A stage is completed when
 * all its levels are, and it has a reward while completed but not yet rewarded. Both GetEntry
 * calls on the info resolve the entry through the Storyline module instance.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class StorylineStageEntry : DBItemEntry<StorylineStageInfo>, ICompletableEntry, IRewardableTargetEntry
    {
        public readonly StorylinePackEntry packEntry;
        public readonly StorylineLevelEntry[] levels;
        public StorylineStageEntry prevEntry;
        public StorylineStageEntry nextEntry;
        private bool _rewarded;
        /// <summary>
        /// chapterEntry is the pack that owns this stage, and it is passed on to each level entry
        /// through this.
        /// </summary>
        public StorylineStageEntry(StorylineStageInfo info, StorylinePackEntry chapterEntry) : base(info)
        {
            packEntry = chapterEntry;
            levels = ArrayUtils.SelectArray(info.levels, l => new StorylineLevelEntry(l, this));
        }

        public bool rewarded { get { return _rewarded; } }
        public RideSceneInfo sceneInfo { get { return info.packInfo.sceneInfo; } }
        public bool completed { get { return levels.All(l => l.completed); } }
        ICompletable ICompletableEntry.info { get { return info; } }
        public bool hasReward { get { return completed && !rewarded; } }
        public void Reload(ServerProfileData data)
        {
            // For example, a pack current stage of 3 marks stages with index 0 to 2 as rewarded,
            // but not stage 3. The pack's fields must already be reloaded for this to hold.
            _rewarded = packEntry.currentStageIndex > info.index;
            ArrayUtils.ForEach(levels, l => { l.Reload(data); });
        }

        public void Initialize(Storyline module)
        {
            // The first and last stages keep null links at their open end.
            if (info.prev != null)
            {
                prevEntry = module.GetStageEntry(info.prev);
            }

            if (info.next != null)
            {
                nextEntry = module.GetStageEntry(info.next);
            }
            ArrayUtils.ForEach(levels, l => { l.Initialize(module); });
        }

        IRewardableTarget IRewardableTargetEntry.info { get { return info; } }
    }

    public class StorylineStageInfo : DBItem, ICompletable, IRewardableSource, IRewardableTarget, IUnique
    {
        [Header("Auto"), DBItemMetaField] public int index;
        [Header("Auto"), DBItemMetaField] public int localIndex;
        [Header("Auto"), NotNullField, DBItemMetaField] public StorylineLevelPackInfo packInfo;
        [Header("Auto"), DBItemMetaField] public StorylineStageInfo prev;
        [Header("Auto"), DBItemMetaField] public StorylineStageInfo next;
        [NotNullField, DBItemMetaField, UniqueValueField] public StorylineLevelInfo[] levels;
        [Header("Auto"), NotNullField, DBItemMetaField] public GrindPointInfo[] grindPoints;
        [NotNullField, DBItemMetaField] public CustomRewardData[] rewardItems;
        [DBItemMetaField] public int profileLevelToPlay;
        CustomRewardData[] IRewardableSource.rewardItems { get { return rewardItems; } }
        ICompletableEntry ICompletable.GetEntry()
        {
            return AppModules.GetInstance<Storyline>().GetStageEntry(this);
        }

        IRewardableTargetEntry IRewardableTarget.GetEntry()
        {
            return AppModules.GetInstance<Storyline>().GetStageEntry(this);
        }

        string IUnique.name { get { return base.name; } }
    }
}
