using System;
using System.IO;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Json;
using Xunit;

// The framework through the game's own data: a ghost's JSON text and a setting across a restart.
[Collection("Game")]
public class FrameworkGameTests
{
	private readonly GameFixture _game;

	public FrameworkGameTests(GameFixture game)
	{
		_game = game;
	}

	// A ghost (its bike and rider as DB item names, its frames as bytes) written to JSON text and read back.
	[Fact]
	public void GhostThroughJsonText()
	{
		EngineHost.Reset();
		EngineHost.SetResourcesFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
		var engine = DB.GetItem<BikePartInfo>("bike_1_engine_2");
		var ghost = new Ghost
		{
			ghostVersion = 2,
			framesPerSecond = 10,
			rideTime = 61.5f,
			bikeData = new BikeData(DB.GetItem<BikeInfo>("bike_1"), DB.GetItem<BikeUpgradeInfo>("bike_1_upgrade_2"),
				DB.GetItem<BikeStyleInfo>("bike_1_style_2"), new[] { engine }, new[] { 3 }),
			riderData = new RiderData(DB.GetItem<RiderSuitInfo>("rider_suit_2"), DB.GetItem<RiderSuitUpgradeInfo>("rider_suit_2_upgrade_1"),
				DB.GetItem<RiderSuitStyleInfo>("rider_suit_2_style_2")),
			frames = new[] { new GhostFrame { time = 0.5f, bikePosition = new Vector3(0, 2, 10.25f) }, new GhostFrame { time = 1 } },
		};
		var text = new Hash();
		text.Set("ghost", ghost);

		var back = Hash.FromString(text.ToString()).GetDecoding<Ghost>("ghost");

		Assert.Equal(2, back.ghostVersion);
		Assert.Equal(61.5f, back.rideTime);
		Assert.Same(ghost.bikeData.info, back.bikeData.info);
		Assert.Equal("bike_1_upgrade_2", back.bikeData.upgradeInfo.name);
		Assert.Equal("bike_1_style_2", back.bikeData.styleInfo.name);
		Assert.Same(engine, Assert.Single(back.bikeData.partInfos));
		Assert.Equal(3, Assert.Single(back.bikeData.partsUpgrade));
		Assert.Equal("rider_suit_2_style_2", back.riderData.styleInfo.name);
		Assert.Equal(2, back.frames.Length);
		Assert.Equal(0.5f, back.frames[0].time);
		Assert.Equal(10.25f, back.frames[0].bikePosition.z);
	}

	// The language the player chose is the one the program starts with next time.
	[Fact]
	public void SettingKeptAcrossRestart()
	{
		_game.BootToMenu();
		Assert.Equal("English", DBText.currentLanguage.name);
		DB.GetItem<AppSettingInfo>("language").item = DB.GetItem<LanguageInfo>("Russian");
		Assert.Equal("Russian", DBText.currentLanguage.name);
		EngineHost.Quit();

		_game.BootToMenu(keepData: true);
		Assert.Equal("Russian", DBText.currentLanguage.name);
	}
}
