/*
 * Clan quests screen that shows only the first quest and the first pending reward from the
 * ClanQuests module, refreshing on questChanged.
 */
using System.Collections.Generic;
using Vellatix.DBHandlers;

namespace Vellatix.Dirt.Views {
    public class GUIViewClanQuests : GUIView
    {
        public ClanQuests module { get { return AppModules.GetInstance<ClanQuests>(); } }
        public List<ClanQuestData> quests { get { return module.quests; } }

        public bool hasQuest { get { return quests.Any(); } }
        /// <summary>
        /// Returns null when the list is empty, so check hasQuest first; the same holds for
        /// currentQuestReward and hasQuestReward.
        /// </summary>
        public ClanQuestData currentQuest { get { return quests.ElementAtOrDefault(0); } }

        public List<ClanQuestRewardData> questRewards { get { return module.questRewards; } }
        public bool hasQuestReward { get { return questRewards.Any(); } }
        public ClanQuestRewardData currentQuestReward { get { return questRewards.ElementAtOrDefault(0); } }

        void OnEnable() {
            ClanQuests.questChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            ClanQuests.questChanged -= OnBehaviourUpdated;
        }
    }
}
