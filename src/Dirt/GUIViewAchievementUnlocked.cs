namespace Vellatix.Dirt
{
	/// <summary>
	/// Popup for an achievement group passed as the first parameter.
	/// </summary>
	public class GUIViewAchievementUnlocked : GUIView
	{
		private GameAchievementGroupInfo _groupInfo;

		public GameAchievementGroupInfo groupInfo
		{
			get
			{
				return _groupInfo;
			}
		}

		public override void OnParams(object[] args)
		{
			// Expects the first argument to be a group info; another type throws on the cast.
			_groupInfo = (GameAchievementGroupInfo)args[0];
		}

		/// <summary>
		/// Claims the reward of the group's current achievement, the one its counter has reached.
		/// </summary>
		public void ClaimReward()
		{
			AchievementModule.instance.GetRewards(_groupInfo.GetCompoment<GameAchievementGroupInfo, GameAchievementGroup>().currentAchievement);
		}
	}
}
