/*
 * Database record of one market slot: its index, owning market and the item group its contents
 * come from.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MarketSlotInfo : DBItem
	{
		[Header( "Auto" )]
		[DBItemMetaField]
		public int index;

		[Header( "Auto" )]
		public MarketInfo marketInfo;

		[NotNullField, DBItemMetaField]
		public MarketItemsGroupInfo groupInfo;
	}
}
