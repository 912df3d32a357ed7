/*
 * Shop group for cases, where each product wraps one game-case purchase entry.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
	public class ShopProductDataCase : ShopProductData {
		
		readonly GamePurchaseGameCaseInfo _item;
		
		public ShopProductDataCase(ShopProductGroupInfo groupInfo, GamePurchaseGameCaseInfo item) : base(groupInfo) {
			_item = item;
		}
		
		public override object productData { get { return _item; } }
		
	} // class ShopProductDataCase
	
	public class ShopProductGroupCases : ShopProductGroup {
		
		List<ShopProductData> _products = new List<ShopProductData>();
		public override List<ShopProductData> products { get { return _products; } }
		
		/// <summary>
		/// Runs once from Awake after groupInfo is set, so every product carries the group's info;
		/// the list is never rebuilt.
		/// </summary>
		protected override void Init() {
			foreach (var item in DB.GetItems<GamePurchaseGameCaseInfo>()) {
				_products.Add(new ShopProductDataCase(groupInfo, item));
			}
		}
	} // class ShopProductGroupCases
} // namespace Vellatix.Dirt
