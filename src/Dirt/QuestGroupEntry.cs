/*
 * Completion state of one quest group for the current profile, refreshed from profile data.
 */
using Vellatix.Collections;

namespace Vellatix.Dirt {
	public class QuestGroupEntry : DBItemEntry<QuestGroupInfo>, ICompletableEntry {
		
		bool _completed;
		
		public QuestGroupEntry(QuestGroupInfo info) : base(info) {}
		
		ICompletable ICompletableEntry.info { get { return info; } }
		
		bool ICompletableEntry.completed { get {
				return _completed;
			} }
		
		public void Reload(ServerProfileData data) {
			// Groups that are not tutorials are never reported complete.
			if (!info.tutorial) {
				_completed = false;
				return;
			}
			
			var tutorialQuestIndex = data.GetInt32("tutorialQuestIndex");
			var questsCompleted = data.GetBool("tutorialQuestsCompleted");
			
			// E.g. a tutorial index of 3 completes groups with index 0 to 2, while the completed
			// flag completes every tutorial group.
			_completed = questsCompleted || tutorialQuestIndex > info.index;
		}
		
	} // class QuestGroupEntry
} // namespace Vellatix.Dirt
