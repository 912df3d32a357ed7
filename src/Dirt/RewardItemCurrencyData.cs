/*
 * Reward item for a currency amount. The currency info serves as both the reward object and its
 * database info, and it supplies the color.
 */
namespace Vellatix.Dirt {
	public class RewardItemCurrencyData : RewardItemData {
		
		public readonly GameCurrencyInfo info;
		readonly int _count;
		
		public RewardItemCurrencyData(GameCurrencyInfo info, int count) {
			this.info = info;
			_count = count;
		}
		
		public override int count { get { return _count; } }
		public override object rewardItem { get { return info; } }
		public override ItemColorInfo itemColorInfo { get { return info.itemColorInfo; } }
		public override DBItem rewardInfo { get { return info; } }
	} // class RewardItemCurrencyData
} // namespace Vellatix.Dirt
