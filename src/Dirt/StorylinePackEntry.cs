/*
 * Runtime state for one storyline level pack. It builds one stage entry per stage and flattens
 * their levels into one array. It reads the pack's current level, points and stage from saved
 * profile data. Initialize and Reload pass down to every stage, and the pack counts as completed
 * only when all its stages are.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class StorylinePackEntry : DBItemEntry<StorylineLevelPackInfo>, ICompletableEntry
    {
        public readonly StorylineStageEntry[] stages;
        public readonly StorylineLevelEntry[] levels;
        private int _currentLevelIndex;

        private int _currentLevelPoints;

        private int _currentStageIndex;

        public StorylinePackEntry(StorylineLevelPackInfo info) : base(info)
        {
            stages = ArrayUtils.SelectArray(info.stages, s => new StorylineStageEntry(s, this));
            // Levels are ordered stage by stage, each in its stage's own order.
            levels = stages.SelectMany(s => s.levels).ToArray();
        }

        public int currentLevelIndex { get { return _currentLevelIndex; } }
        public int currentLevelPoints { get { return _currentLevelPoints; } }
        public int currentStageIndex { get { return _currentStageIndex; } }
        public bool completed { get { return stages.All(s => s.completed); } }
        ICompletable ICompletableEntry.info { get { return info; } }
        public void Initialize(Storyline module)
        {
            ArrayUtils.ForEach(stages, s => { s.Initialize(module); });
        }

        public void Reload(ServerProfileData data)
        {
            // A key that is missing from the profile data reads as 0.
            _currentLevelIndex = data.GetInt32(GetItemKey("currentLevel"), 0);
            _currentLevelPoints = data.GetInt32(GetItemKey("currentLevelPoints"), 0);
            _currentStageIndex = data.GetInt32(GetItemKey("currentStage"), 0);
            // Stages reload after the fields above because each stage reads currentStageIndex to
            // decide whether it was rewarded.
            ArrayUtils.ForEach(stages, s => { s.Reload(data); });
        }
    }
}
