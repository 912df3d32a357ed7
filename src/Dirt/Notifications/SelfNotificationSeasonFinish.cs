/*
 * Schedules a reminder daysAfter days past the current season's end, only when season data is
 * loaded.
 */
using System;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationSeasonFinish : SelfNotification 
	{
		public int daysAfter;

		public override void CreateNotification() 
		{
			var rankedSeasons = AppModules.GetInstance<RankedSeasons>();

			if (rankedSeasons.hasSeasonData) 
			{
				var seconds = TimeSpan.FromDays(daysAfter).TotalSeconds;

				// Example: secondsToEnd 3600 and daysAfter 1 give 3600 + 86400 = 90000 seconds.
				Create((int)(rankedSeasons.secondsToEnd + seconds));
			}
		}
	}
}
