/*
 * Presents one storyline level by combining its static info with the player's progress entry from
 * the Storyline module. Neighbours are found by local index within the level's own stage. canShow
 * decides visibility from completion, grind points and the previous stage's reward state.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GUIItemViewStorylineLevelInfo : GUIDBItemView
    {
        public StorylineLevelInfo levelInfo => GetItem<StorylineLevelInfo>();
        public StorylineLevelEntry levelEntry => AppModules.GetInstance<Storyline>().GetItemEntry(levelInfo);
        public StorylineStageInfo stageInfo => levelInfo.stageInfo;
        /// <summary>
        /// Indices are shifted to start at one for display, so a level with index 0 shows as 1.
        /// </summary>
        public int index => levelInfo.index + 1;
        public int localIndex => levelInfo.localIndex + 1;
        public int stageIndex => levelInfo.stageInfo.index + 1;
        public RideSceneInfo sceneInfo => levelEntry.sceneInfo;
        public int currentPoints => levelEntry.currentPoints;
        public int pointsToComplete => levelInfo.pointsToComplete;
        /// <summary>
        /// ElementAtOrDefault yields null when the shifted index falls outside the stage's list, so
        /// the first level of a stage has no prevLevel and the last has no nextLevel.
        /// </summary>
        public StorylineLevelInfo prevLevel => levelInfo.stageInfo.levels.ElementAtOrDefault(levelInfo.localIndex - 1);
        public StorylineLevelInfo nextLevel => levelInfo.stageInfo.levels.ElementAtOrDefault(levelInfo.localIndex + 1);
        /// <summary>
        /// True when the previous level is completed or missing and this level is not yet
        /// completed.
        /// </summary>
        public bool isCurrentLevel => (prevLevel == null || prevLevel.IsCompleted()) && levelInfo.IsUncompleted();

        public int requiredProfileLevel => levelInfo.profileLevelToPlay;

        public bool hasEnoughProfileLevel => Profile.instance.levelInfo.GetCount() >= requiredProfileLevel;

        public GrindPointInfo grindPointInfo => levelInfo.GetGrindPoint();

        public bool hasGrindPoint => grindPointInfo != null;

        public bool isFirstInStage => prevLevel == null || prevLevel.stageInfo != stageInfo;

        public bool isLastInStage => nextLevel == null || nextLevel.stageInfo != stageInfo;

        public bool canShow
        {
            get
            {
                // A completed level stays visible only if it has no grind point.
                if (levelEntry.completed)
                {
                    return !hasGrindPoint;
                }
                StorylineLevelEntry prevLevelEntry = levelEntry.prevLevelEntry;
                if (prevLevelEntry == null)
                {
                    // Without a previous entry, an uncompleted level is always shown.
                    return true;
                }
                StorylineStageEntry prevStage = prevLevelEntry.stageEntry;
                StorylineStageEntry stage = levelEntry.stageEntry;
                // Otherwise the previous level must be completed, and if it belongs to another
                // stage, that stage must already be rewarded.
                return (prevStage == stage || prevStage.rewarded) && prevLevelEntry.completed;
            }
        }
    }
}
