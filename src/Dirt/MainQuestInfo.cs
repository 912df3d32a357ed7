/*
 * Database item for one main quest: its place in the chain, the division it targets, and its
 * reward case.
 */
namespace Vellatix.Dirt {
	public class MainQuestInfo : DBItem {
		[NotNullField]
		[DBItemMetaField]
		public GameDivisionInfo divisionInfo;
		[DBItemMetaField]
		public int index;
		[NotNullField]
		[DBItemMetaField]
		public GameCaseInfo rewardInfo;
	} // class MainQuestInfo
} // namespace Vellatix.Dirt
