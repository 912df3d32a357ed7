/*
 * Quest view for profile quests that adds the skip flag and claims rewards through ProfileQuests.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewQuestData : GUIItemViewIQuestData {
		public bool canSkip { get { return questData.canSkip; } }
		public ProfileQuestData questData { get { return GetItem<ProfileQuestData>(); } }
		
		public void ClaimReward() {
			AppModules.GetInstance<ProfileQuests>().ClaimReward(questData);
		}
	} // class GUIItemViewQuestData
} // namespace Vellatix.Dirt.Views
