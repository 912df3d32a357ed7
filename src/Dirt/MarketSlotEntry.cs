/*
 * Runtime state of one market slot, reloaded from server profile data: which entry of its group's
 * slots is current, and whether it was bought.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class MarketSlotEntry : DBItemEntry<MarketSlotInfo>
	{
		public MarketSlotData currentSlotData;

		public bool bought;

		public MarketSlotEntry( MarketSlotInfo info ) : base( info )
		{
		}

		public void Reload( ServerProfileData data )
		{
			int currentSlotIndex = data.GetInt32( GetItemKey( "currentSlotIndex" ) );

			// An index outside the group's slots gives null here.
			currentSlotData = info.groupInfo.slots.ElementAtOrDefault( currentSlotIndex );

			bought = data.GetBool( this.GetItemKey( "bought" ) );
		}
	}
}
