using System;
using Enumerable = System.Linq.Enumerable;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

/// <summary>
/// A storyline level started from its popup on the booted game, the race on the ride scene, its end.
/// </summary>
[Collection("Game")]
public class RideTests
{
	readonly GameFixture _game;

	public RideTests(GameFixture game)
	{
		_game = game;
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// Boots (the server adding these fields to its answers) and logs in.
	void Login(params (string command, JObject fields)[] answers)
	{
		_game.Boot();
		foreach (var answer in answers)
		{
			_game.server.answers[answer.command] = answer.fields;
		}
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>() != null && AppModules.GetInstance<ServerProfile>().isLoggedIn
			&& !Enumerable.Any(GameServer.instance.executedCommands) && Scenes.instance.state == SceneState.Ready, 30, "logged in");
	}

	// Opens storyline_1's start popup, picks bike_1 and presses Play; the server then sends the room (with
	// these bots). Returns once the ride has started.
	BaseRideNetwork Play(JArray bots = null)
	{
		var level = DB.GetItem<StorylineLevelInfo>("storyline_1");
		((IPlayableInfo)level).GetModule().ShowPlayMenu(level);
		_game.RunUntil(() => Find<GUIItemViewPlayableInfo>() != null, 10, "the start popup");
		Find<GUIItemViewChooseCurrentLevelBike>().selectedBike = DB.GetItem<BikeInfo>("bike_1");
		Find<GUIItemViewPlayableInfo>().Play();
		_game.RunUntil(() => _game.server.Received("storylineStartRide").Length > 0, 10, "storylineStartRide");
		var track = DB.GetItem<RideSceneInfo>("motocross").GenerateLevel(20);
		_game.server.Push("startRide", new JObject { { "roomId", "room_1" }, { "masterId", "" }, { "track", track }, { "users", new JArray() }, { "bots", bots ?? new JArray() } });
		_game.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, 200, "the ride started");
		return (BaseRideNetwork)Ride.instance;
	}

	[Fact]
	public void J04_PlayFromStartPopup_SendsStartRideAndLoadsTheRide()
	{
		Login();
		var ride = Play();

		var data = Assert.Single(_game.server.Received("storylineStartRide"));
		Assert.Equal("storyline_1", (string)data["item"]);
		Assert.Equal("bike_1", (string)data["bikeData"]["info"]);
		Assert.Equal("rider_suit_1", (string)data["riderData"]["info"]);
		Assert.Equal("motocross", Scenes.instance.currentScene.name);
		Assert.Equal("storyline_1", ride.levelEntry.info.name);
		Assert.Equal(new[] { "start", "hill", "finish" }, Enumerable.ToArray(Enumerable.Select(ride.track.generatedItems, i => i.name)));
		var player = Assert.Single(ride.players);
		Assert.Same(player, ride.localPlayer);
		Assert.Equal("bike_1", player.unit.bike.data.info.name);
		Assert.NotNull(player.unit.rider);
		Assert.False(GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("RideLoadingPopup")));
	}

	[Fact]
	public void J05_RideProgressCrashRespawnAndNitro()
	{
		Login();
		var ride = Play();
		var player = ride.localPlayer;
		var bike = player.unit.bike;
		var hill = Enumerable.ElementAt(ride.track.generatedItems, 1);

		// Past the hill's start: the checkpoint is the hill, the progress is measured between the start and finish points.
		bike.transform.position = new Vector3(0, 1, hill.start.z + 1);
		_game.Run(0.2f);
		Assert.Equal(1, player.stateData.pointId);
		Assert.Equal(Mathf.InverseLerp(ride.startWorldPoint.z, ride.endWorldPoint.z, hill.start.z + 1), player.stateData.rideProgress, 3);

		Assert.True(ride.PlayerDie(bike));
		Assert.True(player.stateData.dead);
		Assert.True(player.unit.riderRagdoll.gameObject.activeSelf);
		Assert.Null(player.unit.rider);
		_game.RunUntil(() => !player.stateData.dead, 100, "the respawn");
		// A new bike, on the checkpoint, its front wheel on the hill's start.
		Assert.NotSame(bike, player.unit.bike);
		Assert.Equal(hill.start.z - 0.7f, player.unit.bike.transform.position.z, 3);
		Assert.NotNull(player.unit.rider);

		var abilities = player.unit.GetComponent<RideUnitAbilities>();
		var nitro = DB.GetItem<AbilityInfo>("nitro_boost");
		Assert.Equal(2, abilities.GetAbility(nitro).count);
		Assert.True(abilities.CanUse(nitro));
		abilities.Use(nitro);
		Assert.False(abilities.CanUse(nitro));
		Assert.Equal(1, abilities.GetAbility(nitro).count);
		_game.RunUntil(() => _game.server.Received("useAbility").Length > 0, 10, "useAbility");
		Assert.Equal("nitro_boost", (string)_game.server.Received("useAbility")[0]["item"]);
	}

	[Fact]
	public void J06_FinishGetsRewardsThenExitGoesBackToTheHangar()
	{
		// A player past the tutorial (else the exit goes on to its next level).
		Login(("login", JObject.Parse("{profileData: {'tutorial_1@isCompleted': true}}")),
			("storylineFinishRide", JObject.Parse("{rewardCurrencies: [{gameResource: 'coins', count: 50}], ratingDelta: 12, completed: true}")));
		var ride = Play();
		var player = ride.localPlayer;
		var finishPoint = Find<RideFinishPoint>();
		finishPoint.gameObject.SendMessage("OnTriggerEnter", player.unit.bike.GetComponent<Collider>());
		_game.RunUntil(() => ride.isRideFinished, 5, "the finish");
		Assert.True(player.stateData.finished);
		Assert.Equal(1, player.stateData.rideResultPosition);
		var reward = Ride.GetModule<RideReward>();
		_game.RunUntil(() => reward.rewardLoaded, 10, "the rewards");
		var data = Assert.Single(_game.server.Received("storylineFinishRide"));
		Assert.Equal("storyline_1", (string)data["item"]);
		Assert.Equal(1, (int)data["position"]);
		Assert.InRange((float)data["time"], 0f, ride.rideTime);
		Assert.True(reward.hasReward);
		Assert.True(reward.levelCompleted);
		Assert.Equal(12, reward.ratingDelta);
		var coins = Assert.Single(reward.rewardCurrencies);
		Assert.Equal("coins", coins.gameResource.name);
		Assert.Equal(50, coins.count);

		new GameObject("Exit").AddComponent<GUIViewRide>().DefaultExit();
		_game.RunUntil(() => Scenes.instance.currentScene.name == "Hangar" && Scenes.instance.state == SceneState.Ready, 30, "the hangar");
		Assert.True(Ride.instance == null);
		Assert.Null(AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry);
		Assert.Same(DB.GetItem<GUIFrameInfo>("MainMenu"), GUIFrames.instance.GetCurrentFrameInfo());
	}
}
