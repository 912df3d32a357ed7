/*
 * Schedules a reminder a set number of hours after the next season starts, skipped without season
 * data.
 */
using System;
using Vellatix.Notifications;
using UnityEngine;

namespace Vellatix.Dirt.Notifications
{
	public class SelfNotificationSeasonReward : SelfNotification 
	{
		public int hours;

		public override void CreateNotification() 
		{
			var rankedSeasons = AppModules.GetInstance<RankedSeasons>();

			if (rankedSeasons.hasSeasonData) 
			{
				var seconds = TimeSpan.FromHours(hours).TotalSeconds;

				// Example: secondBeforeNextStart 600 and hours 2 give 600 + 7200 = 7800 seconds.
				Create((int)(rankedSeasons.secondBeforeNextStart + seconds));
			}
		}
	}
}
