/*
 * Runtime state of one market: its slot entries, the start of the current period read from server
 * profile data, and a last-viewed time kept in the market's local settings.
 */
using System;
using UnityEngine;
using Vellatix.SimpleJson;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class MarketEntry : DBItemEntry<MarketInfo>
	{
		public readonly MarketSlotEntry[] slots;

		public DateTime startedAt;
		public DateTime lastViewed;

		public MarketEntry( MarketInfo info ) : base( info )
		{
			slots = info.slots.SelectArray( i => new MarketSlotEntry( i ) );

			lastViewed = info.settings.GetDateTime( "lastViewed" );
		}

		public float timeLeft
		{
			get
			{
				// Seconds left in the period, negative once it has passed: with length 3600 and
				// 4000 seconds elapsed, the result is -400.
				return info.length - SyncTime.GetElapsedSeconds( this.startedAt );
			}
		}

		public bool changed
		{
			get
			{
				// True when a period began after the one last marked viewed; MarkAsViewed copies
				// startedAt into the settings, which clears it.
				return startedAt > lastViewed;
			}
		}

		public void Reload( ServerProfileData data )
		{
			this.startedAt = data.GetDateTime( this.GetItemKey( "startedAt" ) );

			slots.ForEach( s => s.Reload( data ) );
		}

		public void MarkAsViewed()
		{
			lastViewed = startedAt;

			this.info.settings.Set( "lastViewed", lastViewed );
			this.info.UpdateSettings();
		}
	}
}
