/*
 * View wrapper over an IRewardItemDescription that reaches through to the rewarded item's color
 * and tells whether the count is a range.
 */
namespace Vellatix.Dirt {
	public class GUIItemViewIRewardItemDescription : GUIItemView {
		
		#region Properties
		
		public IRewardItemDescription description { get { return GetItem<IRewardItemDescription>(); } }
		
		public DBItem rewardItemInfo { get { return description.rewardItem; } }
		/// <summary>
		/// The cast throws if the described DBItem does not implement IRewardableItem.
		/// </summary>
		public IRewardableItem rewardItem { get { return (IRewardableItem)rewardItemInfo; } }
		public ItemColorInfo rewardItemColorInfo { get { return rewardItem.itemColorInfo; } }
		
		public int minCount { get { return description.minCount; } }
		public int maxCount { get { return description.maxCount; } }
		
		/// <summary>
		/// True only for a real range, e.g. min 2 and max 5; BikePartRarityDescription always gives
		/// equal bounds.
		/// </summary>
		public bool hasRandomCount { get { return minCount != maxCount; } }
		
		#endregion
	} // class GUIItemViewIRewardItemDescription
} // namespace Vellatix.Dirt
