/*
 * Reward item for a single bike part. The count is always one, the color comes from the part's
 * rarity, and the database info is the part's type rather than the part itself.
 */
namespace Vellatix.Dirt {
	public class RewardItemBikePartData : RewardItemData {
		
		public override object rewardItem { get { return bikePartData; } }
		public readonly BikePartData bikePartData;
		
		public override int count { get { return 1; } }
		public override ItemColorInfo itemColorInfo { get { return bikePartData.rarityInfo.itemColorInfo; } }
		public override DBItem rewardInfo { get { return bikePartData.partInfo.partType; } }
		
		public RewardItemBikePartData(BikePartData bikePartData) {
			this.bikePartData = bikePartData;
		}
	} // class RewardItemBikePartData
} // namespace Vellatix.Dirt
