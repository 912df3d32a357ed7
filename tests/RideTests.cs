using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

/// <summary>
/// J4-J9, J53, J54: a storyline level started from its popup, the ride scene, the race and its end.
/// </summary>
[Collection("Game")]
public class RideTests
{
	readonly GameFixture _game;

	public RideTests(GameFixture game)
	{
		_game = game;
	}

	void BootAndLogin()
	{
		_game.Boot();
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>() != null && AppModules.GetInstance<ServerProfile>().isLoggedIn
			&& !Enumerable.Any(GameServer.instance.executedCommands) && Scenes.instance.state == SceneState.Ready, 30, "logged in");
	}

	[Fact]
	public void J04_PlayFromStartPopup_SendsStartRideAndLoadsRideScene()
	{
		BootAndLogin();
		var level = DB.GetItem<StorylineLevelInfo>("storyline_1");
		((IPlayableInfo)level).GetModule().ShowPlayMenu(level);
		_game.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIItemViewPlayableInfo>() != null, 10, "the start popup");
		var bikeView = UnityEngine.Object.FindObjectOfType<GUIItemViewChooseCurrentLevelBike>();
		bikeView.selectedBike = DB.GetItem<BikeInfo>("bike_1");
		foreach (var c in _game.server.Received()) Console.WriteLine("CMD " + c.command);
		_game.problems.Clear();
		UnityEngine.Object.FindObjectOfType<GUIItemViewPlayableInfo>().Play();
		_game.RunUntil(() => _game.server.Received("storylineStartRide").Length > 0, 10, "storylineStartRide");
		_game.Run(3);
		foreach (var p in _game.problems) Console.WriteLine(p);
		
	}
}
