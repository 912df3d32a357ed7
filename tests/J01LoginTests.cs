/*
 * Checks, on the shared game fixture, that booting to the menu sends exactly one login carrying
 * every device field, and that the answer's profile values reach the counters, bikes and player
 * name.
 */
using Vellatix;
using Vellatix.Dirt;
using Xunit;

[Collection("Game")]
public class J01LoginTests
{
	private readonly GameFixture _game;

	public J01LoginTests(GameFixture game)
	{
		_game = game;
	}

	// J1: the device logs in silently with what the job sends, and the seeded profile (stubs/GameServer/profile.json)
	// reaches the loaders.
	[Fact]
	public void J1_LoginSendsTheDeviceAndLoadsTheProfile()
	{
		_game.BootToMenu();

		var login = Assert.Single(_game.server.Received("login"));
		// Each listed field must be present in the login request.
		foreach (var key in new[] { "ids", "socialIds", "loginOptions", "defaultUserName", "deviceName", "platform", "platformInfo", "majorVersion", "bestRegionCode", "regionsPing" })
			Assert.True(login[key] != null, "login without " + key);
		Assert.False(string.IsNullOrEmpty((string)login["ids"][0]));
		// The region chosen for the login is eu.
		Assert.Equal("eu", (string)login["bestRegionCode"]);

		// 1000 coins, 50 gems, an upgraded bike_1 and the name Player all come from the login
		// answer.
		Assert.Equal(1000, DB.GetItem<GameCounterInfo>("coins").GetCount());
		Assert.Equal(50, DB.GetItem<GameCounterInfo>("gems").GetCount());
		Assert.True(DB.GetItem<BikeInfo>("bike_1").IsUpgraded());
		Assert.False(DB.GetItem<BikeInfo>("bike_2").IsUpgraded());
		Assert.Equal("Player", Profile.instance.userName);
	}
}
