/*
 * Shows the Google Play Games achievements UI and converts achievement progress between the game's
 * counts and the platform's percentages.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System;
using Vellatix.Json;

namespace Vellatix.Social.GooglePlayGames
{
	public class GooglePlayGamesAchievements : SocialAchievementable
	{
		public override void ShowAchievements ()
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}

		protected override void LoadAchievementsProgress (Action<bool, AchievementProgressData[]> callback)
		{
			PlayGamesPlatform.Instance.LoadAchievements(result =>
			{
				// A null result becomes an empty array with a false success flag. A
				// percentCompleted of 75 becomes progress 0.75.
				var progressData = ArrayUtils.SelectArray(result ?? new IAchievement[0], (IAchievement a) => 
					new AchievementProgressData()
					{
						id = a.id,
						progress = (float)a.percentCompleted * 0.01f
					});

				CommonUtils.SafeInvoke(callback, result != null, progressData);
			});
		}

		public override void ReportAchievement (string id, int currentValue, int maxValue, Action<bool> callback)
		{
			// InverseLerp clamps to 0..1, so 3 of 4 reports 75 and any value above maxValue
			// reports 100. A maxValue of 0 reports 0.
			float percent = Mathf.InverseLerp(0, maxValue, currentValue) * 100;
			PlayGamesPlatform.Instance.ReportProgress(id, percent, result => CommonUtils.SafeInvoke(callback, result));
		}
	}
}
