/*
 * Presents one storyline stage, with level counts taken from the stage info and a progress entry
 * cached from the Storyline module whenever the bound item updates.
 */
namespace Vellatix.Dirt
{
    using System.Linq;

    public class GUIItemViewStorylineStageInfo : GUIDBItemView
    {
        public StorylineStageInfo stageInfo => GetItem<StorylineStageInfo>();
        /// <summary>
        /// Filled only by OnUpdateItem; until it runs, stageEntry is null and sceneInfo cannot be
        /// read.
        /// </summary>
        StorylineStageEntry _entry;
        public StorylineStageEntry stageEntry => _entry;

        public StorylineLevelInfo[] levels => stageInfo.levels;
        public int levelsCount => levels.Length;
        public int completedLevelsCount => levels.Count(CompletableUtils.IsCompleted);
        public int uncompletedLevelsCount => levelsCount - completedLevelsCount;
        public int stageIndex => stageInfo.localIndex + 1;
        public int globalIndex => stageInfo.index + 1;
        /// <summary>
        /// Counts every StorylineStageInfo in the whole DB, across all packs.
        /// </summary>
        public int stagesCount => DB.GetItems<StorylineStageInfo>().Count();

        public RideSceneInfo sceneInfo => stageEntry.sceneInfo;

        public StorylineStageInfo prevStage => stageInfo.prev;

        public StorylineStageInfo nextStage => stageInfo.next;

        protected override void OnUpdateItem()
        {
            _entry = AppModules.GetInstance<Storyline>().GetStageEntry(stageInfo);
        }

        public void GetReward()
        {
            // Releasing the reward is left to the Storyline module for the bound stage.
            AppModules.GetInstance<Storyline>().ReleaseStageReward(stageInfo);
        }
    }
}
