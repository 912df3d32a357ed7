/*
 * Loads and caches leaderboard rows for one Unity object. LoadPlayers starts C_StartLoadPlayers,
 * which can wait a delay, runs the subclass's C_LoadPlayers into a CoroutineResult, stamps the
 * point type on each row and hands the array to GameLeaderboardData. That data object holds the
 * rows, the local player and its position, and raises its static changed event on every set or
 * clear; the leaderboard then raises its own static updated event. The _loading flag is shared by
 * the load coroutine and LoadPlayers, so overlapping requests wait for the running load instead of
 * starting another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.UI;
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class GameLeaderboard : MonoBehaviour, IGameLeaderboardController {
		public static event Action<GameLeaderboard> updated;
		
		public PointType pointsType;
		public int testUsersCount;

		[SerializeField]
		private float _delay;
		
		private GameLeaderboardData _leaderboardData;
		private bool _loading;
		
		public GameLeaderboardData leaderboardData => _leaderboardData;
		public bool loading => _loading;
		public virtual bool canUse => true;
		/// <summary>
		/// True after any SetPlayers call, even one with zero rows, and false again after Clear.
		/// </summary>
		public bool hasPlayers => _leaderboardData.hasData;
		/// <summary>
		/// Copies the rows into a new array on each read, so callers cannot change the stored list
		/// through it.
		/// </summary>
		public GameLeaderboardPlayer[] players => new List<GameLeaderboardPlayer>(_leaderboardData.players).ToArray();
		
		/// <summary>
		/// The data object is created here, so a subclass that overrides Awake must call the base
		/// before anything reads leaderboardData.
		/// </summary>
		protected virtual void Awake() {
			_leaderboardData = new GameLeaderboardData(this);
		}

		protected abstract IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result);

		/// <summary>
		/// While a load runs, a second call only waits for _loading to clear and then sees the
		/// first load's data.
		/// </summary>
		public Coroutine LoadPlayers() {
			return _loading ?
				this.WaitWhile(l => l._loading) :
				this.StartCoroutine(C_StartLoadPlayers);
		}

		public void ClearPlayers() {
			_leaderboardData.Clear();
			OnClearCache();
		}

		protected virtual void OnClearCache() {
		}

		protected Coroutine WaitForLoading() {
			return this.WaitWhile(l => l._loading);
		}

		protected static GameLeaderboardPlayer GetMe() {
			return GameLeaderboardUtils.GetMe();
		}

		protected static IEnumerable<GameLeaderboardPlayer> GenerateRandom(int count) {
			return GameLeaderboardUtils.GenerateRandom(count);
		}

		/// <summary>
		/// Rows from server profiles, scored by global rating; the one with the local server id is
		/// marked local.
		/// </summary>
		protected IEnumerable<GameLeaderboardPlayer> ConvertProfiles(IEnumerable<GameServerProfileRating> profiles) {
			// Read once for all rows; when the local server id is null or empty, no row is marked
			// local.
			var serverId = AppModules.GetInstance<ServerProfile>().serverId;
			foreach (var profile in profiles) {
				yield return new GameLeaderboardPlayer {
					serverId = profile.serverId,
					identities = new ProfileIdentities(profile.identities),
					userName = profile.userName,
					score = profile.rating,
					userAvatar = profile.userAvatar ?? AvatarInfoUtils.GetAvatarById(profile.serverId),
					userBackground = ProfileBackgroundInfoUtils.GetBackgroundById(profile.serverId),
					isLocalPlayer = !string.IsNullOrEmpty(serverId) && profile.serverId == serverId
				};
			}
		}

		/// <summary>
		/// Orders by descending score and numbers the rows from 0.
		/// </summary>
		protected GameLeaderboardPlayer[] SortPlayers(List<GameLeaderboardPlayer> players) {
			// The comparison b.score - a.score sorts high scores first: scores 5, 9, 7 become 9,
			// 7, 5 and get indexes 0, 1, 2.
			players.Sort((a, b) => b.score - a.score);
			UpdateIndexes(players);
			return players.ToArray();
		}

		protected void UpdateIndexes(List<GameLeaderboardPlayer> players) {
			for (var i = 0; i < players.Count; i++)
				players[i].index = i;
		}

		private IEnumerator C_StartLoadPlayers() {
			// Set before the delay so LoadPlayers calls made during the wait join this load.
			_loading = true;

			var result = new CoroutineResult<GameLeaderboardPlayer[]>();

			if (_delay > 0.0f) {
				yield return new WaitForSeconds(_delay);
			}
			
			yield return this.StartCoroutine(C_LoadPlayers, result);

			var players = result.resultValue;
			
			players.ForEach(p => p.pointType = pointsType);

			_leaderboardData.SetPlayers(players);

			// Cleared only after SetPlayers, so callers waiting on _loading resume with the new
			// rows in place and after the data's changed event.
			_loading = false;

			updated.SafeInvoke(this);
		}

		void IGameLeaderboardController.ReloadLeaderboard() {
			LoadPlayers();
		}
		
		/// <summary>
		/// Unlike ClearPlayers alone, this path also raises updated, after the data's changed
		/// event.
		/// </summary>
		void IGameLeaderboardController.ClearLeaderboard() {
			ClearPlayers();
			updated.SafeInvoke(this);
		}
	}
	public class GameLeaderboardData {
		public static event Action<GameLeaderboardData> changed;
		
		public readonly IGameLeaderboardController controller;
		private bool _hasData;

		private List<GameLeaderboardPlayer> _players = new List<GameLeaderboardPlayer>();
		private GameLeaderboardPlayer _localPlayer;
		private int _localPlayerPosition;

		public GameLeaderboardData(IGameLeaderboardController controller) {
			this.controller = controller;
		}
		
		public bool hasData => _hasData;
		
		public System.Collections.ObjectModel.ReadOnlyCollection<GameLeaderboardPlayer> players =>
			_players.AsReadOnly();

		public GameLeaderboardPlayer localPlayer => _localPlayer;

		public GameLeaderboardPlayer firstPlayer => ArrayUtils.ElementAtOrDefault(_players, 0);

		public bool localPlayerHasPosition => _localPlayerPosition >= 0;
		
		public int localPlayerPosition => _localPlayerPosition;
		
		public void SetPlayers(IEnumerable<GameLeaderboardPlayer> players) {
			_hasData = true;
			_players.SetItems(players);
			_localPlayer = _players.FirstOrDefault(p => p.isLocalPlayer);
			// The position is the local row's stored index, not its list offset, so it depends on
			// indexes set by SortPlayers or the row source; with no local row it is -1.
			_localPlayerPosition = _localPlayer == null ? -1 : _localPlayer.index;
			
			changed.SafeInvoke(this);
		}

		public void Clear() {
			_hasData = false;
			
			_players.Clear();
			_localPlayer = null;
			_localPlayerPosition = -1;
			
			changed.SafeInvoke(this);
		}
	}
}
