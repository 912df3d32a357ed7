using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Json;
using Vellatix.Server;
using Xunit;

// Commands through the game's own pipeline: GameServer.CreateCommand, ServerBase, GameServerTcp and the
// middlewares that the data registers, against the stand-in server.
[Collection("Game")]
public class ServerPipelineTests
{
	private readonly GameFixture _game;

	public ServerPipelineTests(GameFixture game)
	{
		_game = game;
	}

	// Starts the command of that DB item with that data.
	private static ServerCommand Send(string name, params (string key, object value)[] data)
	{
		var command = GameServer.instance.CreateCommand(DB.GetItem<GameServerCommandInfo>(name));
		foreach (var (key, value) in data)
			command.data.Set(key, value);
		command.start();
		return command;
	}

	// Runs until the command has finished, closing the server error popup as the player would; true if it showed.
	private bool Finish(ServerCommand command, float maxSeconds = 5)
	{
		var popups = GUIPopups.instance;
		var popup = DB.GetItem<GUIPopupInfo>("ServerErrorPopup");
		bool shown = false;
		_game.RunUntil(() =>
		{
			if (popups.IsShowed(popup))
			{
				shown = true;
				popups.Hide(popup, ShowOptions.HideImmediate);
			}
			return command.finished;
		}, maxSeconds, command.commandName + " finished");
		return shown;
	}

	[Fact]
	public void CommandIsAnsweredOrTimesOut()
	{
		_game.BootToMenu();

		var answered = Send("getServerTime");
		Assert.False(Finish(answered));
		Assert.False(answered.hasError || answered.timeout);
		Assert.True(answered.GetResultFlag());
		Assert.True(answered.result.ContainsKey("serverDateTime"));

		// Unanswered: it ends after the server's timeout, without a result; an answer after that is dropped.
		_game.server.hold.Add("getServerTime");
		var unanswered = Send("getServerTime");
		_game.Run(GameServer.instance.timeout - 1);
		Assert.False(unanswered.finished);
		Finish(unanswered);
		Assert.True(unanswered.timeout);
		Assert.Null(unanswered.result);
		Assert.Contains(_game.problems, p => p.Contains("Command timeout: getServerTime"));
		_game.server.Release("getServerTime");
		_game.Run(0.5f);
		Assert.Null(unanswered.result);
	}

	// checkResult, input keys, one sync command at a time, the lock queue and requireLogin, each as the
	// middleware registered for it rules.
	[Fact]
	public void MiddlewaresFailOrHoldCommands()
	{
		_game.BootToMenu();
		var server = _game.server;

		// An answer with result false fails a checkResult command, and the player is shown the error.
		server.answers["claimDailyBonus"] = JObject.Parse("{\"result\": false}");
		var refused = Send("claimDailyBonus", ("item", "daily_bonus"));
		Assert.True(Finish(refused));
		Assert.True(refused.hasError);
		Assert.Single(server.Received("claimDailyBonus"));
		server.answers.TryRemove("claimDailyBonus", out _);

		// A missing input key: code 2, never sent.
		var noInput = Send("changeUserName");
		Assert.True(Finish(noInput));
		Assert.True(noInput.hasError);
		Assert.Equal(2, noInput.GetErrorCode());
		Assert.Empty(server.Received("changeUserName"));

		// A second sync command while one runs: code 1, never sent; the first goes on.
		var first = Send("claimDailyBonus", ("item", "daily_bonus"));
		var second = Send("changeUserName", ("userName", "Ann"));
		Assert.True(Finish(second));
		Assert.Equal(1, second.GetErrorCode());
		Assert.False(Finish(first));
		Assert.False(first.hasError);
		Assert.Empty(server.Received("changeUserName"));

		// lockQueue: buyItem waits until refill before it has its answer, then runs (no code 1).
		server.hold.Add("refill");
		var refill = Send("refill");
		var buy = Send("buyItem");
		_game.Run(1);
		Assert.Single(server.Received("refill"));
		Assert.Empty(server.Received("buyItem"));
		server.Release("refill");
		Assert.False(Finish(refill));
		Assert.False(Finish(buy));
		Assert.False(refill.hasError || buy.hasError);
		Assert.Equal(new[] { "refill", "buyItem" }, server.Received().Select(c => c.command).Where(c => c == "refill" || c == "buyItem"));

		// requireLogin after logout: refused before it is sent.
		int syncs = server.Received("syncCounters").Length;
		AppModules.GetInstance<ServerProfile>().Logout();
		var notLoggedIn = Send("syncCounters", ("changes", new Hash[0]));
		Assert.False(Finish(notLoggedIn));
		Assert.True(notLoggedIn.hasError);
		_game.Run(0.5f);
		Assert.Equal(syncs, server.Received("syncCounters").Length);
	}

	// A result's profileData is merged into the profile the client holds and reloaded into the loaders;
	// with customReload (which no command of the data sets) it is merged and the reload is left to the caller.
	[Fact]
	public void ResultProfileChangesReachTheProfile()
	{
		_game.BootToMenu();
		var coins = DB.GetItem<GameCounterInfo>("coins");
		var gems = DB.GetItem<GameCounterInfo>("gems");

		_game.server.answers["claimDailyBonus"] = JObject.Parse("{\"profileData\": {\"coins@count\": 1234}}");
		Finish(Send("claimDailyBonus", ("item", "daily_bonus")));
		Assert.Equal(1234, coins.GetCount());

		_game.server.answers["refill"] = JObject.Parse("{\"profileData\": {\"gems@count\": 7}}");
		var refill = DB.GetItem<GameServerCommandInfo>("refill");
		refill.customReload = true;
		try
		{
			Finish(Send("refill"));
		}
		finally
		{
			refill.customReload = false;
		}
		Assert.Equal(7, ServerProfile.GetProfileData().GetInt32("gems@count"));
		Assert.Equal(50, gems.GetCount());
		AppModules.GetInstance<ServerProfile>().ReloadProfile();
		Assert.Equal(7, gems.GetCount());
	}

	// The server going away leaves the app in its disconnected state, without an error; coming back from
	// the background, the app reconnects and logs in again.
	[Fact]
	public void ServerStoppedThenReconnected()
	{
		_game.BootToMenu();
		var app = App.instance;
		Assert.Equal(AppState.Ready, app.GetState());

		_game.server.Stop();
		_game.RunUntil(() => app.GetState() == AppState.ServerDisconnected, 5, "the disconnected state");
		_game.Run(1);
		Assert.DoesNotContain(_game.problems, p => !p.StartsWith("Warning"));

		_game.server.Start(_game.server.port);
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		_game.RunUntil(() => app.GetState() == AppState.Ready, 15, "ready again");
		Assert.Equal(2, _game.server.Received("login").Length);
	}
}
