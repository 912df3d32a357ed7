/*
 * View over a single reward item. Open asks the Rewards module to open it, and the global
 * item-opened broadcast refreshes this view and raises itemOpen only for this view's own item.
 */
using System;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewRewardItemData : GUIItemView {
		
		#region Properties
		
		public RewardItemData rewardItemData { get { return GetItem<RewardItemData>(); } }
		
		public bool opened { get { return rewardItemData.opened; } }
		public int count { get { return rewardItemData.count; } }
		public ItemColorInfo itemColorInfo { get { return rewardItemData.itemColorInfo; } }
		public DBItem rewardInfo { get { return rewardItemData.rewardInfo; } }
		public object rewardItem { get { return rewardItemData.rewardItem; } }
		
		#endregion
		
		public event Action itemOpen;
		
		#region MonoBehaviour
		
		void OnEnable() {
			Rewards.itemOpened += OnItemOpened;
		}
		
		void OnDisable() {
			Rewards.itemOpened -= OnItemOpened;
		}
		
		#endregion
		
		void OnItemOpened(RewardItemData itemData) {
			// Reference comparison, so items opened elsewhere are ignored.
			if(itemData == rewardItemData) {
				OnBehaviourUpdated();
				itemOpen.SafeInvoke();
			}
		}
		
		public void Open() {
			AppModules.GetInstance<Rewards>().OpenRewardItem(rewardItemData);
		}
		
	} // class GUIItemViewRewardItemData
} // namespace Vellatix.Dirt.Views
