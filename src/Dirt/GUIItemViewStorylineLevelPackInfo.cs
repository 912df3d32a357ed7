/*
 * Summarises a storyline level pack for display: its scene, its level and stage totals, and how
 * many of each count as completed through CompletableUtils. Open only logs a warning.
 */
namespace Vellatix.Dirt
{
    using System.Linq;
    using UnityEngine;

    public class GUIItemViewStorylineLevelPackInfo : GUIDBItemView
    {
        public StorylineLevelPackInfo packInfo => GetItem<StorylineLevelPackInfo>();
        public StorylinePackEntry packEntry => AppModules.GetInstance<Storyline>().GetPackEntry(packInfo);
        public RideSceneInfo sceneInfo => packInfo.sceneInfo;
        public int completedLevelsCount => packInfo.levels.Count(CompletableUtils.IsCompleted);
        public int levelsCount => GetItem<StorylineLevelPackInfo>().levels.Length;
        public StorylineStageInfo[] stages => packInfo.stages;
        public int stagesCount => stages.Length;
        public int completedStagesCount => stages.Count(CompletableUtils.IsCompleted);

        public void Open()
        {
            Debug.LogWarning("Obsolete");
        }
    }
}
