/*
 * Per-level state for a tutorial level that also serves as its playable entry, holding only a
 * completion flag loaded from profile data. The playable values are fixed: the level's single bike
 * is both the bike list and free bike list, index and minimum power are zero, and the profile's
 * bike and rider are not used.
 */
namespace Vellatix.Dirt
{
	using Vellatix.Json;
	using Vellatix.Server;

	public class TutorialLevelEntry : DBItemEntry<TutorialLevelInfo>, IPlayableBaseEntry, ICompletableEntry
	{
		private bool _completed;

		public TutorialLevelEntry(TutorialLevelInfo info) : base(info)
		{
		}

		public bool completed { get { return _completed; } }

		ICompletable ICompletableEntry.info { get { return info; } }

		IPlayableInfo IPlayableBaseEntry.info { get { return info; } }

		#region IPlayableBaseEntry

		public int index { get { return 0; } }

		public BikeInfo[] bikes { get { return new[] {info.bike}; } }

		public BikeInfo[] freeBikes { get { return new[] {info.bike}; } }

		public int minBikePower { get { return 0; } }

		/// <summary>
		/// Playable only while unlocked and uncompleted, the same rule Tutorial uses to pick the
		/// current level.
		/// </summary>
		public bool canPlay { get { return LocakableUtils.IsUnlocked(info) && CompletableUtils.IsUncompleted(info); } }

		RideSceneInfo IPlayableBaseEntry.sceneInfo { get { return info.sceneInfo; } }

		bool IPlayableBaseEntry.useProfileBikeAndRider { get { return false; } }

		string IPlayableBaseEntry.title { get { return info.GetTitle(); } }

		IPriceable IPlayableBaseEntry.priceSource { get { return info; } }

		ILockable IPlayableBaseEntry.lockSource { get { return info; } }

		#endregion

		public void Reload(ServerProfileData data)
		{
			_completed = data.GetBool(GetItemKey("isCompleted"), false);
		}
	}
}
