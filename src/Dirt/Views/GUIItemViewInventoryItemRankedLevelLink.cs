/*
 * Item view for an inventory link to a ranked level. It finds the reward slot that grants this
 * view's inventory item, the rank that slot requires, and whether the player currently holds that
 * rank in the level's live entry.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewInventoryItemRankedLevelLink : GUIItemViewInventoryItemLink
	{
		public InventoryItemRankedLevelLink link
		{
			get { return this.GetItem<InventoryItemRankedLevelLink>(); }
		}

		public RankedRewardData targetRewardData
		{
			get { return link.levelInfo.slots.First(i => i.item == inventoryItem); }
		}

		public PlayerRankInfo targetRank
		{
			get { return targetRewardData.rank; }
		}

		public bool hasRank
		{
			get { return AppModules.GetInstance<RankedLevels>().GetItemEntry(link.levelInfo).ranks.Any(r=>r.info == targetRank && r.hasRank); }
		}
	}
}
