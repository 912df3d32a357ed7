/*
 * Clan quest item view that reads the bound item as ClanQuestData to expose its reward experience,
 * and refreshes whenever ClanQuests raises questChanged.
 */
using Vellatix.DBHandlers;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewClanQuestData : GUIItemViewIQuestData {
        public ClanQuestData questData { get { return this.GetItem<ClanQuestData>(); } }
        public int rewardExperience { get { return questData.rewardExperience; } }

        void OnEnable() {
            ClanQuests.questChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            ClanQuests.questChanged -= OnBehaviourUpdated;
        }
    }
}
