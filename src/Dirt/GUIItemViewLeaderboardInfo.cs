/*
 * Item view for a leaderboard database entry that resolves the matching GameLeaderboard and
 * exposes its data for binding. OnUpdateItem looks up the leaderboard and can start loading
 * players automatically. While enabled it listens to global data-changed and leaderboard-updated
 * events and refreshes only for its own item or leaderboard. Lua can load or clear the players.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewLeaderboardInfo : GUIDBItemView
	{
		[SerializeField]
		bool _autoLoadPlayers;

		GameLeaderboard _leaderboard;

		public GameLeaderboardInfo gameLeaderboardInfo
		{
			get
			{
				return GetItem<GameLeaderboardInfo>();
			}
		}

		public GameLeaderboard leaderboard
		{
			get
			{
				return _leaderboard;
			}
		}

		public GameLeaderboardData leaderboardData
		{
			get
			{
				return _leaderboard.leaderboardData;
			}
		}

		/// <summary>
		/// Kept for existing bindings and always returns true.
		/// </summary>
		[System.Obsolete("Always can use")]
		public bool canUse
		{
			get
			{
				return true;
			}
		}

		public bool hasPlayers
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
				return hasPlayers && players.Any();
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

		public bool focusOnMe
		{
			get
			{
				return gameLeaderboardInfo.focusOnMe;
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

		protected override void OnUpdateItem()
		{
			_leaderboard = GameLeaderboards.instance.GetLeaderboard(gameLeaderboardInfo);
			// Loading only when no data is present means repeated item updates do not reload a
			// populated leaderboard.
			if(_autoLoadPlayers && !hasPlayers)
			{
				leaderboard.LoadPlayers();
			}
		}

		/// <summary>
		/// Both static events are subscribed only while enabled and removed in OnDisable, so
		/// disabled views do not react.
		/// </summary>
		void OnEnable()
		{
			GameLeaderboardData.changed += OnLeaderboardDataChanged;
			GameLeaderboard.updated += OnLeaderboardUpdated;
		}

		void OnDisable()
		{
			GameLeaderboardData.changed -= OnLeaderboardDataChanged;
			GameLeaderboard.updated -= OnLeaderboardUpdated;
		}

		void OnLeaderboardDataChanged(GameLeaderboardData data)
		{
			// Reacts only when the changed data's controller is the same object as this view's
			// item.
			if(data.controller == item)
			{
				OnBehaviourUpdated();
			}
		}

		void OnLeaderboardUpdated(GameLeaderboard leaderboard)
		{
			if(this.leaderboard == leaderboard)
			{
				OnBehaviourUpdated();
			}
		}

		#region Lua API
		public void LoadPlayers()
		{
			_leaderboard.LoadPlayers();
		}

		public void ClearCache()
		{
			_leaderboard.ClearPlayers();
		}
		#endregion
	}
}
