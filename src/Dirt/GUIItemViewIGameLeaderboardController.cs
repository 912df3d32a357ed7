/*
 * Item view bound to a leaderboard controller that exposes its loading state, player list and
 * local player position for binding. While enabled it listens to the global
 * GameLeaderboardData.changed event and refreshes only when the changed data belongs to this
 * controller. Reload and clear are forwarded to the controller for Lua.
 */
using System.Collections.ObjectModel;
using UnityEngine.Events;

namespace Vellatix.Dirt
{
	public class GUIItemViewIGameLeaderboardController : GUIItemView
	{
		public IGameLeaderboardController controller
		{
			get
			{
				return GetItem<IGameLeaderboardController>();
			}
		}

		public bool loading
		{
			get
			{
				return controller.loading;
			}
		}

		public GameLeaderboardData leaderboardData
		{
			get
			{
				return controller.leaderboardData;
			}
		}

		public bool hasData
		{
			get
			{
				return leaderboardData.hasData;
			}
		}

		public bool hasRecords
		{
			get
			{
				// Requires loaded data and a non-empty player list.
				return hasData && players.Any();
			}
		}

		public bool hasMe
		{
			get
			{
				return localPlayer != null;
			}
		}

		public bool hasPosition
		{
			get
			{
				return leaderboardData.localPlayerHasPosition;
			}
		}

		public int myPosition
		{
			get
			{
				// The stored position is zero-based; it is shown one-based, so position 0 displays
				// as 1.
				return leaderboardData.localPlayerPosition + 1;
			}
		}

		public ReadOnlyCollection<GameLeaderboardPlayer> players
		{
			get
			{
				return leaderboardData.players;
			}
		}

		public GameLeaderboardPlayer localPlayer
		{
			get
			{
				return leaderboardData.localPlayer;
			}
		}

		public GameLeaderboardPlayer firstPlayer
		{
			get
			{
				return leaderboardData.firstPlayer;
			}
		}

		public bool hasFirstPlayer
		{
			get
			{
				return firstPlayer != null;
			}
		}

		/// <summary>
		/// Subscribing only while enabled keeps the static event from reaching disabled views.
		/// </summary>
		void OnEnable()
		{
			GameLeaderboardData.changed += OnLeaderboardUpdated;
		}

		void OnDisable()
		{
			GameLeaderboardData.changed -= OnLeaderboardUpdated;
		}

		void OnLeaderboardUpdated(GameLeaderboardData data)
		{
			// The event is global, so updates for other controllers are filtered out by identity.
			if(data.controller == item)
			{
				OnBehaviourUpdated();
			}
		}

		#region Lua API
		public void ReloadLeaderboard()
		{
			controller.ReloadLeaderboard();
			// Refreshes bindings right after requesting the reload, without waiting for a changed
			// event.
			OnBehaviourUpdated();
		}

		public void ClearLeaderboard()
		{
			controller.ClearLeaderboard();
		}
		#endregion
	}
}
