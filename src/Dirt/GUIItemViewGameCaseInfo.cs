/*
 * View wrapper that exposes a game case and its reward description, with shortcuts to the
 * description's item and bike part rarity arrays; each getter recomputes from the current item.
 */
namespace Vellatix.Dirt {
	public class GUIItemViewGameCaseInfo : GUIItemView {
		public GameCaseInfo info { get { return GetItem<GameCaseInfo>(); } }
		public RewardDescription rewardDescription { get { return GameCases.GetCaseRewardDescription(info); } }
		public RewardItemDescription[] rewardDescriptionItems { get { return rewardDescription.items; } }
		public BikePartRarityDescription[] rewardDescriptionBikePartRarities { get { return rewardDescription.bikePartRarities; } }
	}
}
