/*
 * Extension helpers that measure a quest's start and finish times against the synced server timer.
 * A quest counts as started or finished once zero or fewer seconds remain.
 */
namespace Vellatix.Dirt {
	public static class QuestUtils {
		public static float GetSecondsBeforeStart(this IQuestData questData) {
			return SyncTime.serverTimer.GetLeftSeconds(questData.startedAt);
		}
		
		public static bool IsStarted(this IQuestData questData) {
			return questData.GetSecondsBeforeStart() <= 0;
		}
		
		public static float GetSecondsBeforeFinish(this IQuestData questData) {
			return SyncTime.serverTimer.GetLeftSeconds(questData.finishedAt);
		}
		
		public static bool IsFinished(this IQuestData questData) {
			return questData.GetSecondsBeforeFinish() <= 0;
		}
	} // class QuestUtils
} // namespace Vellatix.Dirt
