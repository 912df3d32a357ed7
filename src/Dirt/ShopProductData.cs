/*
 * Base class for one shop product, tied to its group and exposing the underlying purchase item as
 * an untyped object.
 */
namespace Vellatix.Dirt {
	public abstract class ShopProductData {
		public readonly ShopProductGroupInfo groupInfo;
		
		protected ShopProductData(ShopProductGroupInfo groupInfo) {
			this.groupInfo = groupInfo;
		}
		
		public abstract object productData { get; }
	} // class ShopProductData
} // namespace Vellatix.Dirt
