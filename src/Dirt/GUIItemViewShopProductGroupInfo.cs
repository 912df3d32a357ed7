/*
 * View wrapper over a ShopProductGroupInfo. On every access it looks up the live ShopProductGroup
 * in the ShopProductGroups module, and it forwards show and focus requests to GUIGame.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
	public class GUIItemViewShopProductGroupInfo : GUIItemView {
		
		public ShopProductGroupInfo info { get { return GetItem<ShopProductGroupInfo>(); } }
		public ShopProductGroup entry { get { return AppModules.GetInstance<ShopProductGroups>().GetGroup(info); } }
		
		public List<ShopProductData> products { get { return entry.products; } }
		
		public void ShowProducts() {
			GUIGame.ShowShopProducts(info);
		}
		
		public void SetFocusOnProducts() {
			GUIGame.SetFocusOnShopProductGroup(info);
		}
		
		public void SetFocusOnProductsImmediate() {
			// Same as SetFocusOnProducts, but passes true as the extra argument.
			GUIGame.SetFocusOnShopProductGroup(info, true);
		}
		
	} // class GUIItemViewShopProductGroupInfo
} // namespace Vellatix.Dirt
