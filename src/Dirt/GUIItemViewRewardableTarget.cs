/*
 * Binds an IRewardableTarget item and caches its entry from GetEntry each time the item updates;
 * hasReward reads that cached entry.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRewardableTarget : GUIDBItemView
	{
		private IRewardableTargetEntry _entry;

		public IRewardableTarget info
		{
			get
			{
				return GetItem<IRewardableTarget>();
			}
		}

		public IRewardableTargetEntry entry
		{
			get
			{
				return _entry;
			}
		}

		public bool hasReward
		{
			get
			{
				return entry.hasReward;
			}
		}

		protected override void OnUpdateItem()
		{
			_entry = info.GetEntry();
		}
	}
}
