/*
 * Database item for a quest group: tutorial flag, order, quest drafts, cooldown and quest count.
 * Its completion entry comes from the ProfileQuests module.
 */
namespace Vellatix.Dirt {
	public class QuestGroupInfo : DBItem, ICompletable, IUnique {
		[DBItemMetaField]
		public bool tutorial;
		
		[DBItemMetaField]
		public int index;
		
		[NotNullField]
		[NotEmptyFiled]
		[DBItemMetaField]
		public QuestDraftData[] drafts;
		
		[DBItemMetaField]
		public float newQuestCooldown;
		
		[DBItemMetaField]
		public int questCount;
		
		#region Methods
		
		ICompletableEntry ICompletable.GetEntry() { return AppModules.GetInstance<ProfileQuests>().GetEntry(this); }
		
		#endregion
	} // class QuestGroupInfo
} // namespace Vellatix.Dirt
