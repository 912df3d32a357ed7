/*
 * Database item for a shop group, whose prefab is a ShopProductGroup component.
 */
namespace Vellatix.Dirt  {
	[DBText("Title")]
	[DBPrefab(typeof(ShopProductGroup))]
	public class ShopProductGroupInfo : DBItem {}
} // namespace Vellatix.Dirt
