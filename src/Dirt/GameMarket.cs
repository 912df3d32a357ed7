/*
 * Keeps the client-side state of every market and runs the server commands that refresh a market
 * or buy one of its slots. Awake builds one entry per market and indexes all their slots. Each
 * profile reload refreshes those entries from server data. When the server's automatic timers are
 * on, it also restarts a wait that requests a free refresh once the soonest market period runs
 * out. Refresh and buy share one busy flag, so only one of these commands runs at a time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class GameMarket : MonoBehaviour, IProfileLoader
	{
		//---------------------------------
		//	Meta
		//---------------------------------

		public GameServerCommandInfo refreshSlotsCommand;
		public GameServerCommandInfo refreshSlotsFreeCommand;

		public GameServerCommandInfo buySlotCommand;

		private Dictionary<MarketInfo, MarketEntry> _markets = new Dictionary<MarketInfo, MarketEntry>();
		/// <summary>
		/// Indexes the slot entries of all markets by their info, so a slot can be looked up
		/// without knowing its market.
		/// </summary>
		private Dictionary<MarketSlotInfo, MarketSlotEntry> _slots = new Dictionary<MarketSlotInfo, MarketSlotEntry>();

		//---------------------------------
		//	Object
		//---------------------------------

		public GUIFrameInfo marketsMenuInfo;

		/// <summary>
		/// Set when a refresh or buy command starts and cleared only in that command's callback;
		/// while it is set, both actions refuse to start and the timed refresh keeps waiting.
		/// </summary>
		private bool _lockRefresh;

		//---------------------------------
		//	Awake
		//---------------------------------

		void Awake()
		{
			foreach( MarketInfo item in DB.GetItems<MarketInfo>() )
			{
				_markets.Add( item, new MarketEntry( item ) );
			}

			// Runs after all markets exist; Dictionary.Add throws if two markets list the same
			// slot info.
			_markets.Values.ForEach( m => m.slots.ForEach( i => _slots.Add( i.info, i ) ) );
		}

		void IProfileLoader.Reload( bool reset, ServerProfileData data )
		{
			_markets.Values.ForEach( e => e.Reload( data ) );

			GameServer server = GameServer.instance;

			if( server.autoRefreshTimers == true )
			{
				// The wait is restarted here so its deadline comes from the start times just
				// reloaded.
				this.RestartCoroutine( C_WaitForRefresh );
			}
		}

		//---------------------------------
		//	GetEntry
		//---------------------------------

		public MarketEntry GetMarketEntry( MarketInfo item )
		{
			return _markets.GetValue( item );
		}

		public MarketSlotEntry GetSlotEntry( MarketSlotInfo item )
		{
			return _slots.GetValue( item );
		}

		//---------------------------------
		//	Actions
		//---------------------------------

		public Coroutine RefreshSlots( MarketInfo item, bool force )
		{
			// When busy, the caller gets null instead of a coroutine, so yielding on the result
			// only waits one frame.
			if( _lockRefresh == true )
			{
				Debug.LogWarning( "Market busy" );
				return null;
			}

			_lockRefresh = true;

			// A forced refresh uses the paid command and shows the loading screen; the timed
			// refresh passes false and uses the free command without it.
			GameServerCommandInfo commandInfo = force == true ? refreshSlotsCommand : refreshSlotsFreeCommand;

			var command = GameServer.instance.CreateCommand( commandInfo );
			{
				command.data.Set( "item", item.name );

				command.SetLoadingScreenFlag( force );

				command.callback = () =>
				{
					_lockRefresh = false;
				};
			}
			return command.start();
		}

		//---------------------------------
		//	Refresh
		//---------------------------------

		private IEnumerator C_WaitForRefresh()
		{
			// Picks the market with the smallest timeLeft; with no markets the wait ends at once.
			MarketEntry entry = _markets.Values.MinElementOrDefault( m => m.timeLeft );

			if( entry == null )
			{
				yield break;
			}

			// timeLeft may already be negative after a long absence, and then the loop below exits
			// on its first check.
			float refreshTime = Time.realtimeSinceStartup + entry.timeLeft;

			// Keeps waiting past the deadline while another command holds the lock, so the timed
			// refresh is delayed rather than dropped with a busy warning.
			while( Time.realtimeSinceStartup < refreshTime || _lockRefresh == true )
			{
				yield return 0;
			}

			yield return RefreshSlots( entry.info, false );
		}

		//---------------------------------
		//	But
		//---------------------------------

		public Coroutine ButMarketSlot( MarketSlotInfo item )
		{
			if( _lockRefresh == true )
			{
				Debug.LogWarning( "Market busy" );
				return null;
			}

			_lockRefresh = true;

			var command = GameServer.instance.CreateCommand( buySlotCommand );
			{
				command.data.Set( "item", item.name );

				command.callback = () =>
				{
					_lockRefresh = false;
				};
			}
			return command.start();
		}

		//---------------------------------
		//	OpenLink
		//---------------------------------

		public void OpenLink( MarketInfo info )
		{
			GUIFrames.instance.Show( marketsMenuInfo, ShowOptions.None, info );
		}

		/// <summary>
		/// The interface name is the Unity object's name.
		/// </summary>
		string IProfileLoader.name
		{
			get
			{
				return base.name;
			}
		}
	}
}
