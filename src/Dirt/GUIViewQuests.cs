/*
 * View over the profile's quests that picks the next quest still waiting to start and reports its
 * countdown.
 */
using System.Linq;

namespace Vellatix.Dirt {
	public class GUIViewQuests : GUIView {
		
		public ProfileQuests profileQuestsModule { get { return AppModules.GetInstance<ProfileQuests>(); } }
		public Vellatix.Collections.SelectionCollection<ProfileQuestData> profileQuests { get { return profileQuestsModule.quests; } }
		
		public ProfileQuestData nextQuest { get {
				// Started quests are excluded; among the rest, the one with the fewest seconds
				// left wins, and the result is null if none remain.
				return profileQuests.Where(q => !q.IsStarted()).MinElementOrDefault(QuestUtils.GetSecondsBeforeStart);
			} }
		public bool waitForNextQuest { get { return nextQuest != null; } }
		public float secondsBeforeNextQuest { get { return nextQuest.SafeGet(QuestUtils.GetSecondsBeforeStart); } }
		
	} // class GUIViewQuests
} // namespace Vellatix.Dirt
