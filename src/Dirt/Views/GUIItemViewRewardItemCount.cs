/*
 * Shows how much of one serialized target item a rewardable source grants. count adds up every
 * reward entry for that item, rewardData returns the first one or null, and hasCurrency is true if
 * any entry matches.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRewardItemCount : GUIDBItemView
	{
		[SerializeField]
		private DBItem _targetItem;

		public IRewardableSource rewardable
		{
			get
			{
				return GetItem<IRewardableSource>();
			}
		}

		public DBItem targetItem
		{
			get
			{
				return _targetItem;
			}
		}

		public CustomRewardData rewardData
		{
			get
			{
				return rewardable.rewardItems.FirstOrDefault((CustomRewardData r) => r.item == targetItem);
			}
		}

		public int count
		{
			get
			{
				return (from r in rewardable.rewardItems
				where r.item == targetItem
				select r).Sum((CustomRewardData r) => r.count);
			}
		}

		public bool hasCurrency
		{
			get
			{
				return rewardable.rewardItems.Any((CustomRewardData r) => r.item == targetItem);
			}
		}
	}
}
