/*
 * Database rarity item with an index and required colour info.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	[DBText("Title")]
	public class ItemRarityInfo : DBItem {
		[DBItemMetaField] public int index;
		[NotNullField] public ItemColorInfo itemColorInfo;
	}
}
