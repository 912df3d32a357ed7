/*
 * View wrapper over a RewardDescription, exposing its plain item descriptions and its bike-part
 * rarity descriptions as two separate arrays.
 */
namespace Vellatix.Dirt {
	public class GUIItemViewRewardDescription : GUIItemView {
		
		#region Properties
		
		public RewardDescription description { get { return GetItem<RewardDescription>(); } }

		public RewardItemDescription[] rewardDescriptionItems { get { return description.items; } }
		public BikePartRarityDescription[] rewardDescriptionBikePartRarities { get { return description.bikePartRarities; } }

		#endregion
	} // public class GUIItemViewRewardDescription
} // namespace Vellatix.Dirt
