using Newtonsoft.Json.Linq;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

[Collection("Game")]
public class J02CounterSyncTests
{
	private readonly GameFixture _game;

	public J02CounterSyncTests(GameFixture game)
	{
		_game = game;
	}

	// J2: a local counter that matters (rides_today, one more for a finished race) is pushed at once with its item and progress.
	[Fact]
	public void J2_LocalCounterRaisedByARaceIsPushed()
	{
		var rides = new RideTests(_game);
		rides.Login(("login", GameFixture.Profile(("rides_today@count", 2))));
		rides.Finish(rides.Play());

		_game.RunUntil(() => _game.server.Received("syncCounters").Length > 0, 5, "syncCounters sent");
		var change = (JObject)Assert.Single((JArray)_game.server.Received("syncCounters")[0]["changes"]);
		Assert.Equal("rides_today", (string)change["item"]);
		Assert.Equal(3, (int)change["progress"]);
	}

	// J2: the counters the game keeps by itself: the time played counts on from the profile's, the session's from the
	// start.
	[Fact]
	public void J2_TimeCountersCountByThemselves()
	{
		_game.Boot();
		_game.server.answers["login"] = GameFixture.Profile(("game_time@count", 100));
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true, 30, "logged in");
		var gameTime = DB.GetItem<GameCounterInfo>("game_time");
		Assert.InRange(gameTime.GetCount(), 100, 101);
		var session = DB.GetItem<GameCounterInfo>("session_time").GetCount();
		System.Threading.Thread.Sleep(1100);
		Assert.InRange(gameTime.GetCount(), 101, 103);
		Assert.InRange(DB.GetItem<GameCounterInfo>("session_time").GetCount(), session + 1, session + 2);
	}
}
