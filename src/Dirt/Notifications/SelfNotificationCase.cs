/*
 * Schedules a reminder for when the target case allows its next attempt; the cast drops fractional
 * seconds, and a delay of zero schedules nothing.
 */
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationCase : SelfNotification 
	{
		public CaseInfo target;

		public override void CreateNotification() 
		{
			var caseEntry = AppModules.GetInstance<GameCases>().GetCaseEntry(target);
			Create((int) caseEntry.secondsToNextAttempt);
		}
	}
}
