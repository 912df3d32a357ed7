/*
 * Exposes a custom reward's item, its quality, type, count and profile entry. The title is built
 * from the entry using the reward count.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewCustomRewardData : GUIItemView
	{
		public CustomRewardData rewardData
		{
			get
			{
				return GetItem<CustomRewardData>();
			}
		}
		
		public DBItem rewardItem
		{
			get
			{
				return rewardData.item;
			}
		}
		
		public IRewardableItem rewardableItem
		{
			get
			{
				// A direct cast throws InvalidCastException when the reward item does not
				// implement IRewardableItem.
				return (IRewardableItem)rewardItem;
			}
		}

		public RewardItemEntry itemEntry
		{
			get
			{
				return AppModules.GetInstance<ProfileRewards>().GetRewardItemEntry(rewardableItem);
			}
		}

		public string title
		{
			get
			{
				// The count is passed in so the title can depend on how many are rewarded.
				return itemEntry.GetTitle(count);
			}
		}
		
		public ItemQuality quality
		{
			get
			{
				return rewardableItem.quality;
			}
		}

		public RewardItemType rewardType
		{
			get
			{
				return rewardableItem.type;
			}
		}
		
		public int count
		{
			get
			{
				return rewardData.count;
			}
		}
		
		public bool hasMany
		{
			get
			{
				// A count of 1 or less gives false.
				return count > 1;
			}
		}
	}
}
