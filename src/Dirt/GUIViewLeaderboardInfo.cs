/*
 * Base for leaderboard views. It exposes a leaderboard's usability and its players, giving an
 * empty array when none are loaded, and on request loads the players in a restartable coroutine.
 * The concrete view resolves its leaderboard from a serialized info each time it is shown, then
 * requests that load.
 */
using System.Collections;

using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class GUIViewLeaderboardBase : GUIView
	{
		public abstract GameLeaderboard leaderboard { get; }

		public bool canUse
		{
			get { return leaderboard != null && leaderboard.canUse; }
		}

		public bool hasPlayers
		{
			get { return leaderboard != null && leaderboard.hasPlayers; }
		}

		public GameLeaderboardPlayer[] players
		{
			get { return hasPlayers ? leaderboard.players : new GameLeaderboardPlayer[0]; }
		}

		protected void CheckPlayers()
		{
			this.RestartCoroutine(C_CheckPlayers);
		}

		IEnumerator C_CheckPlayers()
		{
			// Loading is skipped when players already exist or the leaderboard can't be used,
			// which includes a null leaderboard.
			if (hasPlayers || !canUse)
				yield break;

			yield return leaderboard.LoadPlayers();
			// Bindings refresh only after the load has finished.
			OnBehaviourUpdated();
		}
	}

	public class GUIViewLeaderboardInfo : GUIViewLeaderboardBase
	{
		[SerializeField]
		GameLeaderboardInfo _leaderboardInfo;

		GameLeaderboard _leaderboard;

		public override GameLeaderboard leaderboard
		{
			get { return _leaderboard; }
		}

		protected override void OnShow()
		{
			_leaderboard = GameLeaderboards.instance.GetLeaderboard(_leaderboardInfo);
			CheckPlayers();
		}
	}
}
