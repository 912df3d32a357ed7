/*
 * Shop group for currencies, where each product wraps one reward purchase entry.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt  {
	public class ShopProductDataCurrency : ShopProductData {
		
		readonly GamePurchaseGameRewardInfo _item;
		
		public ShopProductDataCurrency(ShopProductGroupInfo groupInfo, GamePurchaseGameRewardInfo item) : base(groupInfo) {
			_item = item;
		}
		
		public override object productData { get { return _item; } }
		
	} // class ShopProductDataCurrency
	
	public class ShopProductGroupCurrencies : ShopProductGroup {
		
		List<ShopProductData> _products = new List<ShopProductData>();
		public override List<ShopProductData> products { get { return _products; } }
		
		/// <summary>
		/// Runs once from Awake after groupInfo is set, so every product carries the group's info;
		/// the list is never rebuilt.
		/// </summary>
		protected override void Init() {
			foreach (var item in DB.GetItems<GamePurchaseGameRewardInfo>()) {
				_products.Add(new ShopProductDataCurrency(groupInfo, item));
			}
		}
	} // class ShopProductGroupCurrencies
} // namespace Vellatix.Dirt
