/*
 * Serializable template for a quest a group can offer: its type, step count, whether it can be
 * skipped, and its reward case.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class QuestDraftData {
		[NotNullField]
		[DBItemMetaField]
		public QuestTypeInfo questType;
		[DBItemMetaField]
		public int totalSteps;
		[DBItemMetaField]
		public bool canSkip;
		[NotNullField]
		[DBItemMetaField]
		public GameCaseInfo rewardInfo;
	} // class QuestDraftData
} // namespace Vellatix.Dirt
