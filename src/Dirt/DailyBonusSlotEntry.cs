/*
 * Runtime state of one daily-bonus slot, filled by its owning entry's Reload.
 */
namespace Vellatix.Dirt
{
	public class DailyBonusSlotEntry
	{
		public DailyBonusEntry bonusEntry;
		
		public int index;
		public bool isCurrent;
		public bool claimed;
		
		public CustomRewardData rewardData = new CustomRewardData();
	}
}
