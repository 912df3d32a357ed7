/*
 * Database record of a market: period length in seconds, its slots, and the price of a manual
 * refresh.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBText( "Title" )]
	public class MarketInfo : DBItem
	{
		[DBItemMetaField]
		public float length;

		[Header( "Auto" )]
		[DBItemMetaField]
		public MarketSlotInfo[] slots;

		[DBItemMetaField, NotNullField]
		public PaymentData refreshPrice;
	}
}
