using System.Linq;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

/// <summary>
/// What the game's server keeps for the client, through the booted game against the stand-in server: synced
/// changes come back at the next login.
/// </summary>
[Collection("Game")]
public class ServerKeepsTests
{
	readonly GameFixture _game;

	public ServerKeepsTests(GameFixture game)
	{
		_game = game;
	}

	// A tutorial action's count is synced once; after a reconnect the login brings it back, so it is not sent again.
	[Fact]
	public void SyncedTutorialActionIsKeptAcrossLogins()
	{
		_game.BootToMenu();
		var entry = AppModules.GetInstance<Tutorial>().GetActionEntry(DB.GetItem<TutorialActionInfo>("tutorial_action_1"));
		AppModules.GetInstance<AppActions>().GetAction(DB.GetItem<AppActionInfo>("tutorial_hint")).StartAction(false, null);
		_game.RunUntil(() => _game.server.Received("syncTutorialActions").Length > 0 && !entry.changed, 10, "the count synced");

		_game.server.Stop();
		_game.RunUntil(() => App.instance.GetState() == AppState.ServerDisconnected, 5, "the disconnected state");
		_game.server.Start(_game.server.port);
		UnityEngine.EngineHost.Pause(true);
		UnityEngine.EngineHost.Pause(false);
		_game.RunUntil(() => App.instance.GetState() == AppState.Ready, 15, "ready again");
		_game.Run(1);
		Assert.Equal(2, _game.server.Received("login").Length);
		Assert.Equal(1, entry.syncedUsageCount);
		Assert.Equal(1, entry.currentUsageCount);
		Assert.Single(_game.server.Received("syncTutorialActions"));
	}
}
