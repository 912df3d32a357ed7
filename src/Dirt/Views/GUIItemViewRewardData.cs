/*
 * View wrapper over a RewardData that refreshes when any of its items is opened.
 */
using System.Linq;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewRewardData : GUIItemView {
		
		#region Properties
		
		public RewardData rewardData { get { return GetItem<RewardData>(); } }
		
		public bool opened { get { return rewardData.opened; } }
		
		public RewardItemData[] items { get { return rewardData.items; } }
		
		/// <summary>
		/// The first item not yet opened, or null once all are, so the view can step through the
		/// items in order.
		/// </summary>
		public RewardItemData currentRewardItem { get { return items.FirstOrDefault(i => !i.opened); } }
		
		#endregion
		
		#region MonoBehaviour
		
		void OnEnable() {
			Rewards.itemOpened += OnItemOpened;
		}
		
		void OnDisable() {
			Rewards.itemOpened -= OnItemOpened;
		}
		
		#endregion
		
		#region Methods
		
		void OnItemOpened(RewardItemData itemData) {
			// Filters the global broadcast to items belonging to this reward.
			if (itemData.parent == rewardData) {
				OnBehaviourUpdated();
			}
		}
		
		#endregion
		
	} // class GUIItemViewRewardData
} // namespace Vellatix.Dirt.Views
