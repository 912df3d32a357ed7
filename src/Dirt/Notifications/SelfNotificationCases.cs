/*
 * Schedules one local notification for each case slot whose case is currently unlocking, using
 * that slot's remaining unlock time.
 */
namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationCases : SelfNotification
	{
		#region SelfNotification

		public override void CreateNotification()
		{
			GameCases gameCases = AppModules.GetInstance<GameCases>();
			foreach(GameCaseSlotInfo caseSlotInfo in DB.GetItems<GameCaseSlotInfo>())
			{
				GameCaseSlotEntry entry = gameCases.GetSlotEntry(caseSlotInfo);
				if(entry.hasCase && entry.unlocking)
				{
					// The cast to int drops any fractional part, e.g. 125.8 becomes 125.
					this.Create((int)entry.unlockTimeLeft);
				}
			}
		}
		
		#endregion
	}
}
