/*
 * Database item for an item quality tier, holding its index and color info.
 */
namespace Vellatix.Dirt
{
	[DBText("Title")]
	public class ItemQuality : DBItem
	{
		[DBItemMetaField] public int index;
		[DBItemMetaField] public ItemColorInfo itemColorInfo;
	}
}
