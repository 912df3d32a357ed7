/*
 * Describes a profile level-up. The level comes from a game counter, and the rewards and unlocks
 * come from that counter's current level data, which is captured when the view is shown.
 */
using Vellatix;
using System.Collections.Generic;
using System;

namespace Vellatix.Dirt {

    public class GUIViewProfileLevelUp : GUIView {

        public GameCounterInfo conterInfo;
        
        private CounterLevelData levelData;

        public int prevLevel {
            // Clamped at zero, so at level 0 prevLevel is 0 rather than -1.
            get { return Math.Max(0, currentLevel - 1); }
        }

        public int currentLevel {
            get { return GameCountersUtils.GetCount(conterInfo); }
        }

        public CustomRewardData[] rewards {
            // Before the first show levelData is null, so rewards and unlocks return empty arrays.
            get { return levelData == null ? ArrayUtils.EmptyArray<CustomRewardData>() : levelData.rewards; }
        }

        public DBItem[] unlocks {
            get { return levelData == null ? ArrayUtils.EmptyArray<DBItem>() : levelData.unlockedItems; }
        }

        public List<object> rewardsAndUnlocks {
            get {
                List<object> objects = new List<object>();
                objects.AddRange(rewards);
                objects.AddRange(unlocks);
                return objects;
            }
        }

        protected override void OnShow() {
            GameResourceLevel counter = GameCountersUtils.GetCounter<GameResourceLevel>(conterInfo);
            levelData = counter.currentLevelData;
        }
    }
}
