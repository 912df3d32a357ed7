namespace Vellatix.Dirt
{
	/// <summary>
	/// Whether the player has claimed an achievement, read from the current server profile.
	/// </summary>
	public class GameAchievementEntry : DBItemEntry<GameAchievementInfo>, ICompletableEntry
	{
		public GameAchievementEntry(GameAchievementInfo info) : base(info)
		{
		}

		public bool completed
		{
			get
			{
				var data = ServerProfile.GetProfileData();
				return data != null && data.GetBool(GetItemKey("completed"));
			}
		}

		ICompletable ICompletableEntry.info { get { return info; } }
	}

	public partial class GameAchievementInfo
	{
		GameAchievementEntry _entry;

		ICompletableEntry ICompletable.GetEntry()
		{
			return _entry ?? (_entry = new GameAchievementEntry(this));
		}
	}
}
