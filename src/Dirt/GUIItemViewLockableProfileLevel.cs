/*
 * Describes the profile-level lock on the bound item: which level unlocks it, how much experience
 * is still needed, and a list of content that can earn experience. The profile-level entry is
 * found among lockItems, and OnUpdateItem takes the view format from the locker that owns that
 * lock, so title depends on an item having been bound.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellatix.CMath;

namespace Vellatix.Dirt
{
	public partial class GUIItemViewLockableProfileLevel : GUIItemViewLockable
	{
		private ProfileLockerViewFormat _viewFormat;
		private List<DBItem> _links = new List<DBItem>();
		
		public CounterLevelInfo profileLevelInfo { get { return (CounterLevelInfo)Profile.instance.levelInfo; } }
		public GameResourceLevel profileLevel { get { return GameCountersUtils.GetCounter<GameResourceLevel>(profileLevelInfo); } }
		
		public ItemLockData lockData { get { return lockItems.First(i => i.item == profileLevelInfo); } }
		
		public string title { get { return _viewFormat.GetTitle(lockData); } }
		
		public ReadOnlyCollection<DBItem> expLinks { get { RefreshLinks(); return _links.AsReadOnly(); } }
		
		public int targetLevel { get { return lockData.count; } }
		public int targetExp { get { return profileLevel.GetLevelData(targetLevel).exp; } }
		
		public int currentExp { get { return profileLevel.sourceValue; } }
		
		/// <summary>
		/// Goes negative once current experience passes the target; for example, a target of 500
		/// and current experience of 620 gives -120.
		/// </summary>
		public int expLeft { get { return targetExp - currentExp; } }

		public void RefreshLinks()
		{
			_links.Clear();
			
			// Unlocked links come first, storylines before bike points, then the locked ones in
			// the same order; the bound item itself is removed from the list.
			_links.AddRange(GetStorylineLinks().Where(LocakableUtils.IsUnlocked).Cast<DBItem>());
			_links.AddRange(GetBikePointLinks().Where(LocakableUtils.IsUnlocked).Cast<DBItem>());
			
			_links.AddRange(GetStorylineLinks().Where(LocakableUtils.IsLocked).Cast<DBItem>());
			_links.AddRange(GetBikePointLinks().Where(LocakableUtils.IsLocked).Cast<DBItem>());
			
			_links.Remove(dbItem);
		}
		
		public static IEnumerable<StorylineLevelInfo> GetStorylineLinks()
		{
			foreach (var sceneInfo in DB.GetItems<RideSceneInfo>())
			{
				var levelInfo = RideSceneInfoUtils.GetStorylineLevels(sceneInfo).FirstOrDefault(CompletableUtils.IsUncompleted);
				
				if (levelInfo == null)
					continue;
				
				yield return levelInfo;
			}
		}
		
		protected override void OnUpdateItem()
		{
			_viewFormat = AppModules.GetInstance<ProfileLockers>().GetLocker(this.lockData.lockerInfo).GetComponent<ProfileLockerViewFormat>();
		}
	}
}
