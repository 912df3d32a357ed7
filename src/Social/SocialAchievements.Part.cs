using System;

namespace Vellatix.Social
{
	/// <summary>
	/// What a platform overrides; the base has no achievements: loading and reporting fail.
	/// </summary>
	public partial class SocialAchievementable
	{
		public virtual void ShowAchievements()
		{
		}

		protected virtual void LoadAchievementsProgress(Action<bool, AchievementProgressData[]> callback)
		{
			if (callback != null)
			{
				callback(false, new AchievementProgressData[0]);
			}
		}

		public virtual void ReportAchievement(string id, int currentValue, int maxValue, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}
}
