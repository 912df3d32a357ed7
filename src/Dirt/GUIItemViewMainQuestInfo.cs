/*
 * View wrapper over a MainQuestInfo item that resolves its division and league and passes reward
 * claims to the MainQuest module.
 */
namespace Vellatix.Dirt {
	public class GUIItemViewMainQuestInfo : GUIItemView {
		
		public MainQuestInfo info { get { return GetItem<MainQuestInfo>(); } }
		public GameLeagueInfo leagueInfo { get { return divisionInfo.leagueInfo; } }
		public GameDivisionInfo divisionInfo { get { return info.divisionInfo; } }
		public GameCaseInfo rewardInfo { get { return info.rewardInfo; } }
		
		/// <summary>
		/// Uses the best rating ever reached, so the quest stays complete even if the current
		/// rating later drops below the threshold.
		/// </summary>
		public bool completed { get { return Profile.instance.maxRating >= divisionInfo.rating; } }
		
		public void ClaimReward() {
			AppModules.GetInstance<MainQuest>().ClaimMainQuestReward(info);
		}
		
		#region Constructor
		
		public GUIItemViewMainQuestInfo() {}
		
		#endregion
	} // class GUIItemViewMainQuestInfo
} // namespace Vellatix.Dirt
