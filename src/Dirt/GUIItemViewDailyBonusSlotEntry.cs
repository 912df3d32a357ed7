/*
 * Exposes one daily bonus slot's current, claimed and reward state to the UI, reading every value
 * live from the bound slot entry.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewDailyBonusSlotEntry : GUIItemView
	{
		public DailyBonusSlotEntry entry { get { return GetItem<DailyBonusSlotEntry>(); } }
		
		public bool isCurrent { get { return entry.isCurrent; } }
		public CustomRewardData rewardData { get { return entry.rewardData; } }
		public bool claimed { get { return entry.claimed; } }
		
		public DailyBonusInfo dailyBonusInfo { get { return entry.bonusEntry.info; } }
	}
}
