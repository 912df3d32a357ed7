/*
 * Adapts a fixed-count bike-part reward to IRewardItemDescription. It reports the same count as
 * both minimum and maximum, so the quantity never varies.
 */
namespace Vellatix.Dirt {
	public class BikePartRarityDescription : IRewardItemDescription {
		public BikePartRewardInfo bikePartRewardInfo;
		public int count;
		
		#region IRewardItemDescription Implementation
		
		DBItem IRewardItemDescription.rewardItem { get { return bikePartRewardInfo; } }
		int IRewardItemDescription.minCount { get { return count; } }
		int IRewardItemDescription.maxCount { get { return count; } }
		
		#endregion
	} // class BikePartRarityDescription
} // namespace Vellatix.Dirt
