/*
 * Links an inventory item to the bike point slot levels that reward it, pointing at the first such
 * level not yet completed. While the slot itself is locked, the slot is the lock source; otherwise
 * the current level is.
 */
using System.Linq;

namespace Vellatix.Dirt
{
	public class InventoryItemLinkBikePointSlot : InventoryItemLink
	{
		public readonly BikePointSlotInfo slotInfo;

		private readonly BikePointLevelInfo[] _levels;

		public InventoryItemLinkBikePointSlot(InventoryItemInfo info, BikePointSlotInfo slotInfo) : base(info)
		{
			this.slotInfo = slotInfo;
			// Keeps only levels whose reward list contains this item, in the slot's level order.
			_levels = slotInfo.levels.Where(l => ProfileInventory.ContainsRewardItem(l.rewardItems, info)).ToArray();
		}

		public override ILockable lockSource
		{
			get { return LocakableUtils.IsLocked(slotInfo) ? (ILockable) slotInfo : (ILockable) currentLevel; }
		}

		public override DBItem linkItem { get { return currentLevel; } }

		public BikePointLevelInfo currentLevel
		{
			get { return _levels.FirstOrDefault(l => CompletableUtils.IsUncompleted(l)); }
		}

		/// <summary>
		/// Once every matching level is completed, currentLevel is null and the link is
		/// unavailable.
		/// </summary>
		public override bool linkAvailable { get { return currentLevel != null; } }

		public override void OpenLink()
		{
			IPlayableInfo item = currentLevel;
			item.GetModule().OpenLink(item);
		}
	}
}
