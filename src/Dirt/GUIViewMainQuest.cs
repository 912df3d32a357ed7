/*
 * View over the MainQuest module's state: the current quest, whether one exists, and whether the
 * chain is exhausted.
 */
namespace Vellatix.Dirt {
	public class GUIViewMainQuest : GUIView {
		
		public MainQuest module { get { return AppModules.GetInstance<MainQuest>(); } }
		public MainQuestInfo currentQuestInfo { get { return module.currentQuestInfo; } }
		public bool hasQuest { get { return currentQuestInfo != null; } }
		public bool allQuestCompleted { get { return module.allQuestCompleted; } }
		
	} // class GUIViewMainQuest
} // namespace Vellatix.Dirt
