/*
 * Reward item for a blueprint with a fixed count. The blueprint serves as both the reward object
 * and its database info, and it supplies the color.
 */
namespace Vellatix.Dirt {
	public class RewardItemBlueprintData : RewardItemData {
		
		public readonly BikeBlueprintInfo info;
		readonly int _count;
		
		public RewardItemBlueprintData(BikeBlueprintInfo info, int count) {
			this.info = info;
			_count = count;
		}
		
		public override int count { get { return _count; } }
		public override object rewardItem { get { return info; } }
		public override ItemColorInfo itemColorInfo { get { return info.itemColorInfo; } }
		public override DBItem rewardInfo { get { return info; } }
	} // class RewardItemBlueprintData
} // namespace Vellatix.Dirt
