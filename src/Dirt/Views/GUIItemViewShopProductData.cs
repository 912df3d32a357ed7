/*
 * View wrapper over a ShopProductData, exposing its group and its untyped purchase item.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewShopProductData : GUIItemView {
		
		public ShopProductGroupInfo groupInfo { get { return data.groupInfo; } }
		public object productData { get { return data.productData; } }
		
		public ShopProductData data { get { return GetItem<ShopProductData>(); } }
		
	} // class GUIItemViewShopProductData
} // namespace Vellatix.Dirt.Views
