/*
 * In-app purchase shop group whose product list is rebuilt each time purchase registration
 * completes while the component is enabled.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
	public class ShopProductDataIAP : ShopProductData {
		
		readonly PurchaseScoresInfo _item;
		
		public ShopProductDataIAP(ShopProductGroupInfo groupInfo, PurchaseScoresInfo item) : base(groupInfo) {
			_item = item;
		}
		
		public override object productData { get { return _item; } }
		
	} // class ShopProductDataIAP
	
	public class ShopProductGroupIAPs : ShopProductGroup {
		
		List<ShopProductData> _products = new List<ShopProductData>();
		public override List<ShopProductData> products { get { return _products; } }
		
		#region MonoBehaviour
		
		void OnEnable() {
			// Subscribes while enabled, so a registration event fired while the component is
			// disabled is missed, and the list stays empty until the first event arrives.
			GamePurchases.itemsRegistrationCompleted += UpdateProducts;
		}
		
		void OnDisable() {
			GamePurchases.itemsRegistrationCompleted -= UpdateProducts;
		}
		
		#endregion
		
		/// <summary>
		/// Clears first so repeated events do not duplicate entries. Only purchase items with a
		/// resolvable target purchase become products.
		/// </summary>
		void UpdateProducts() {
			_products.Clear();
			
			foreach (var item in DB.GetItems<PurchaseScoresInfo>()) {
				if (PurchasesUtils.GetTargetPurchase(item) != null) {
					_products.Add(new ShopProductDataIAP(groupInfo, item));
				}
			}
		}
	} // class ShopProductGroupIAPs
} // namespace Vellatix.Dirt
