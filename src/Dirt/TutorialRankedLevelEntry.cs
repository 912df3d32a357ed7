/*
 * Tracks the player's completion of one tutorial ranked level from server profile data; the
 * playable interface members forward to the info or to upgraded bikes.
 */
using System.Linq;

namespace Vellatix.Dirt {
	/// <summary>
	/// Объект обучающего уровня соревнования
	/// </summary>
	public class TutorialRankedLevelEntry : DBItemEntry<TutorialRankedLevelInfo>, ICompletableEntry, IPlayableBaseEntry {
		bool _completed;
		
		public TutorialRankedLevelEntry(TutorialRankedLevelInfo info) : base(info) { }

		ICompletable ICompletableEntry.info { get { return info; } }
		IPlayableInfo IPlayableBaseEntry.info { get { return info; } }
		RideSceneInfo IPlayableBaseEntry.sceneInfo { get { return info.sceneInfo; } }
		/// <summary>
		/// Playable only while unlocked and not yet completed, so a finished tutorial cannot be
		/// replayed.
		/// </summary>
		bool IPlayableBaseEntry.canPlay { get { return info.IsUnlocked() && info.IsUncompleted(); } }
		/// <summary>
		/// Takes the bike power of the first entry in bikes, which is the first upgraded bike in
		/// sortedBikes order.
		/// </summary>
		int IPlayableBaseEntry.minBikePower { get { return bikes.FirstOrDefault().SafeGet(b => b.bikePower); } }
		BikeInfo[] IPlayableBaseEntry.freeBikes { get { return ArrayUtils.EmptyArray<BikeInfo>(); } }
		bool IPlayableBaseEntry.useProfileBikeAndRider { get { return true; } }
		string IPlayableBaseEntry.title { get { return info.GetTitle(); } }
		IPriceable IPlayableBaseEntry.priceSource { get { return info; } }
		ILockable IPlayableBaseEntry.lockSource { get { return info; } }

		public bool completed { get { return _completed; } }
		public int index { get { return info.index; } }
		public BikeInfo[] bikes {
			// Recomputed on every access: filters sortedBikes through UpgradableUtils.IsUpgraded
			// into a new array.
			get { return BikeInfoUtils.sortedBikes.Where(UpgradableUtils.IsUpgraded).ToArray(); }
		}

		public void Reload(ServerProfileData data) {
			// false is passed as the fallback, so a profile without the key reads as not
			// completed.
			_completed = data.GetBool(GetItemKey("isCompleted"), false);
		}
	}
}
