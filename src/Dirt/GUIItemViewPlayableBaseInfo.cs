/*
 * Exposes a playable level's entry data, such as title, index, bike power, price and lock source.
 * Play, OpenLink and ShowPlayMenu first set the level as the current ride, then delegate to the
 * item's module. Entry is fetched again on every read.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewPlayableBaseInfo : GUIItemView
	{
		public IPlayableInfo info
		{
			get
			{
				return GetItem<IPlayableInfo>();
			}
		}

		public IPlayableBaseEntry entry
		{
			get
			{
				return info.GetEntry();
			}
		}

		public string title
		{
			get
			{
				return entry.title;
			}
		}
		
		public int index
		{
			get
			{
				// originalIndex is zero-based, so an entry index of 2 displays as 3.
				return originalIndex + 1;
			}
		}
		
		public int originalIndex
		{
			get
			{
				return entry.index;
			}
		}

		public int minBikePower
		{
			get
			{
				return entry.minBikePower;
			}
		}

		public bool enoughBikePower
		{
			get
			{
				var profileBikes = AppModules.GetInstance<ProfileBikes>();
				// True if at least one of the level's bikes reaches the minimum power; a level
				// with no bikes gives false.
				return entry.bikes.Any(b => profileBikes.GetBikeEntry(b).bikePower >= minBikePower);
			}
		}
		
		public bool canPlay
		{
			get
			{
				return entry.canPlay;
			}
		}

		public RideSceneInfo sceneInfo
		{
			get
			{
				return entry.sceneInfo;
			}
		}

		public IPriceable priceSource
		{
			get
			{
				return entry.priceSource;
			}
		}

		public ILockable lockSource
		{
			get
			{
				return entry.lockSource;
			}
		}

		/// <summary>
		/// A locked level only logs a warning. Otherwise CurrentRide is set before the module
		/// plays, so it refers to this level.
		/// </summary>
		public virtual void Play()
		{
			if(lockSource.IsLocked())
			{
				Debug.LogWarning("Level is locked");
				return;
			}

			SetAsCurrent();
			info.GetModule().Play(info);
		}

		public void SetAsCurrent()
		{
			CurrentRide.info = info;
		}

		public virtual void OpenLink()
		{
			if(lockSource.IsLocked())
			{
				Debug.LogWarning("Level is locked");
				return;
			}

			SetAsCurrent();
			info.GetModule().OpenLink(info);
		}

		/// <summary>
		/// Unlike Play and OpenLink, this does not check the lock before opening the menu.
		/// </summary>
		public virtual void ShowPlayMenu()
		{
			SetAsCurrent();
			info.GetModule().ShowPlayMenu(info);
		}
	}
}
