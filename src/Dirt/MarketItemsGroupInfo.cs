/*
 * Database record holding the list of slot contents that a market slot's current index selects
 * from.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MarketItemsGroupInfo : DBItem
	{
		[Header( "Auto" )]
		[DBItemMetaField]
		public int index;

		[NotNullField, DBItemMetaField]
		public MarketSlotData[] slots;
	}
}
