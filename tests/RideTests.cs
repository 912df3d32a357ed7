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

	// Opens storyline_1's start popup, picks bike_1 and presses Play; the stand-in server then sends the room
	// (the player, its two bots, the track "start|hill|finish"). Returns once the ride has started.
	BaseRideNetwork Play()
	{
		var level = DB.GetItem<StorylineLevelInfo>("storyline_1");
		((IPlayableInfo)level).GetModule().ShowPlayMenu(level);
		_game.RunUntil(() => Find<GUIItemViewPlayableInfo>() != null, 10, "the start popup");
		Find<GUIItemViewChooseCurrentLevelBike>().selectedBike = DB.GetItem<BikeInfo>("bike_1");
		Find<GUIItemViewPlayableInfo>().Play();
		_game.RunUntil(() => _game.server.Received("storylineStartRide").Length > 0, 10, "storylineStartRide");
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
		// The stand-in's room: the player (as its command sent it) and two bots.
		Assert.Equal(3, ride.players.Count);
		var player = ride.localPlayer;
		Assert.Equal(AppModules.GetInstance<ServerProfile>().serverId, player.playerId);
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
	public void J06_FinishGetsRewardsAndSlotsThenExitGoesBackToTheHangar()
	{
		// A player past the tutorial (else the exit goes on to its next level), with reward slots for the level.
		const string rewards = "currentRewards: [{id: 'r1', target: 'storyline_1', rewards: [{item: 'coins', count: 100, bought: BOUGHT}, {item: 'gems', count: 2}]}]";
		Login(("login", JObject.Parse("{profileData: {'tutorial_1@isCompleted': true, " + rewards.Replace("BOUGHT", "false") + "}}")),
			("storylineFinishRide", JObject.Parse("{rewardCurrencies: [{gameResource: 'coins', count: 50}], ratingDelta: 12, completed: true}")),
			("buyRewardSlot", JObject.Parse("{profileData: {" + rewards.Replace("BOUGHT", "true") + "}}")));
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

		// The level's reward slots: one bought through its view.
		var target = reward.rideRewardTarget;
		Assert.Equal("r1", ((RideRewardData)target.source).id);
		var slotView = new GameObject("Slot").AddComponent<GUIItemViewRewardTargetSlot>();
		// Slots are shuffled: the first reward's slot is the one the server's answer marks bought.
		var slot = target.slots.First(s => s.slotId == 0);
		slotView.item = slot;
		slotView.G_Buy();
		_game.RunUntil(() => slot.bought, 10, "the bought slot");
		var buy = Assert.Single(_game.server.Received("buyRewardSlot"));
		Assert.Equal("r1", (string)buy["rewardId"]);
		Assert.Equal(0, (int)buy["slotId"]);
		Assert.Equal("storyline_1", (string)buy["item"]);
		Assert.True(target.canContinue);

		new GameObject("Exit").AddComponent<GUIViewRide>().DefaultExit();
		_game.RunUntil(() => Scenes.instance.currentScene.name == "Hangar" && Scenes.instance.state == SceneState.Ready, 30, "the hangar");
		Assert.True(Ride.instance == null);
		Assert.Null(AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry);
		Assert.Same(DB.GetItem<GUIFrameInfo>("MainMenu"), GUIFrames.instance.GetCurrentFrameInfo());
	}

	// Receives the ride's network events of these names (they are keyed by the handler's name).
	class NetworkEvents
	{
		public NetworkEventData trick, smile;

		public void OnPlayTrickEvent(NetworkEventData e)
		{
			trick = e;
		}

		public void OnUseSmileEvent(NetworkEventData e)
		{
			smile = e;
		}
	}

	[Fact]
	public void J07_RideJoinsItsPhotonRoomAndReportsAnotherRider()
	{
		Login();
		var ride = Play();

		// The room of the server's id, of the level's room type, closed by its master once the race is set up.
		Assert.True(PhotonNetwork.inRoom);
		Assert.Equal("room_1", PhotonNetwork.room.name);
		Assert.Equal(1, (int)PhotonNetwork.room.customProperties["RID"]);
		Assert.False(PhotonNetwork.room.open);
		Assert.Same(DB.GetItem<RideRoomInfo>("storyline_room"), BaseRideRoom.instance.info);
		Assert.True(ride.wasConnected);
		Assert.True(ride.isMaster);
		// The stand-in's bot: ready, and driven here.
		var other = ride.FindPlayer("bot_1");
		Assert.True(other.stateData.ready);
		Assert.True(other.isLocal);

		var reports = Ride.GetModule<RideReportsModule>();
		reports.SetComment(other, "too fast");
		reports.ReportPlayer(other);
		_game.RunUntil(() => reports.PlayerReported(other), 10, "the report");
		var data = Assert.Single(_game.server.Received("reportPlayer"));
		Assert.Equal("too fast", (string)data["comment"]);
		Assert.Equal("bot_1", (string)data["playerId"]);
		Assert.Equal("Bot", (string)data["playerType"]);
		Assert.False((bool)data["playerFinished"]);
		Assert.True((bool)data["wasConnected"]);
		Assert.True((bool)data["connected"]);
	}

	[Fact]
	public void J08_BotDrivenByItsAiCrashesWhenStuckAndFinishesAhead()
	{
		Login();
		var ride = Play();
		var bot = ride.FindPlayer("bot_1");
		Assert.Equal(RidePlayerType.Bot, bot.playerType);
		Assert.Equal(1, bot.stateData.wayIndex);
		Assert.Equal("bike_2", bot.unit.bike.data.info.name);
		Assert.Equal(0.8f, ride.GetBotDifficult(bot));
		Assert.True(bot.unit.GetComponent<RideBotAI>().enabled);
		Assert.False(ride.localPlayer.unit.GetComponent<RideBotAI>().enabled);

		// Nothing moves the bike here: a bot without progress for 3 s is crashed, then respawned.
		IRidePlayer crashed = null;
		Action<IRidePlayer> onDie = p => crashed = p == bot ? p : crashed;
		Ride.playerDie += onDie;
		_game.RunUntil(() => crashed == bot, 10, "the stuck bot's crash");
		Ride.playerDie -= onDie;
		_game.RunUntil(() => !bot.stateData.dead, 100, "the bot's respawn");

		var finishPoint = Find<RideFinishPoint>().gameObject;
		finishPoint.SendMessage("OnTriggerEnter", bot.unit.bike.GetComponent<Collider>());
		_game.RunUntil(() => bot.stateData.finished, 5, "the bot's finish");
		Assert.False(ride.isRideFinished);
		finishPoint.SendMessage("OnTriggerEnter", ride.localPlayer.unit.bike.GetComponent<Collider>());
		_game.RunUntil(() => ride.isRideFinished, 5, "the finish");
		Assert.Equal(1, bot.stateData.rideResultPosition);
		Assert.Equal(2, ride.localPlayer.stateData.rideResultPosition);
		Assert.False(ride.isLocalPlayerWin);
	}

	[Fact]
	public void J09_GhostRecordedFromTheBikeSurvivesItsCodingAndPlaysBack()
	{
		// Nothing in the game implements IRideGhost or loads a ghost, so RideGhosts never gets one; the
		// recording, its coding and the playback are run on the ride's own bike.
		Login();
		var bike = Play().localPlayer.unit.bike;
		var writer = new GhostWriter();
		bike.transform.position = new Vector3(0, 1, 10);
		writer.Put(0, bike);
		bike.transform.position = new Vector3(0, 3, 20);
		bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 1, 10);
		writer.Put(1, bike);
		writer.Put(2, bike);
		writer.Cut(1.5f);
		var hash = new Vellatix.Json.Hash();
		new Ghost { ghostVersion = 1, framesPerSecond = 30, rideTime = 1, frames = Enumerable.ToArray(writer.frames) }.Encode(hash);
		var ghost = new Ghost();
		ghost.Decode(Vellatix.Json.Hash.FromString(hash.ToString()));
		Assert.Equal(2, ghost.frames.Length);
		Assert.Equal(1f, ghost.frames[1].time);
		Assert.Equal(new Vector3(0, 3, 20), ghost.frames[1].bikePosition);
		Assert.Equal(10f, ghost.frames[1].bikeVelocity.z);

		var reader = new GhostReader(ghost);
		bike.transform.position = new Vector3(0, 1, 10);
		Assert.True(reader.Get(0.5f, bike));
		Assert.InRange(bike.transform.position.z, 10.01f, 15f);
		Assert.False(reader.Get(1.5f, bike));
	}

	[Fact]
	public void J53_FlipsAndTricksInTheAirAreCountedAndSent()
	{
		Login(("login", JObject.Parse("{profileData: {'trick_1@madeTimes': 3}}")));
		var trick = DB.GetItem<TrickInfo>("trick_1");
		Assert.Equal(3, AppModules.GetInstance<ProfileTricks>().GetEntry(trick).madeTimes);
		var ride = Play();
		var unit = ride.localPlayer.unit;
		var flips = 0;
		TrickInfo done = null;
		Action onFlip = () => flips++;
		Action<TrickInfo> onTrick = t => done = t;
		RideStuntManager.flipCompleted += onFlip;
		RideStuntManager.trickCompleted += onTrick;
		var events = new NetworkEvents();
		NetworkService.AddEventReceiver(events.OnPlayTrickEvent);
		try
		{
			// The wheels touch nothing here, so the bike is in the air: a full turn about its right axis is a flip.
			for (int i = 1; i <= 18; i++)
			{
				unit.bike.transform.rotation = Quaternion.AngleAxis(-20 * i, Vector3.right);
				_game.Run(GameFixture.step);
			}
			Assert.Equal(1, flips);

			unit.GetComponent<TrickPlayer>().Play(trick);
			_game.RunUntil(() => done != null, 5, "the trick");
			Assert.Same(trick, done);
			Assert.Equal("trick_1", events.trick.data["item"]);
			Assert.Equal(ride.localPlayer.GetPlayerRideId(), events.trick.senderId);

			// A wheel touching the ground during a trick is a crash.
			done = null;
			unit.GetComponent<TrickPlayer>().Play(trick);
			_game.Run(0.1f);
			unit.bike.rearWheel.gameObject.SendMessage("OnCollisionEnter", new Collision());
			_game.Run(0.1f);
			Assert.True(ride.localPlayer.stateData.dead);
			Assert.False(unit.GetComponent<TrickPlayer>().playing);
			Assert.Null(done);
		}
		finally
		{
			RideStuntManager.flipCompleted -= onFlip;
			RideStuntManager.trickCompleted -= onTrick;
			NetworkService.RemoveEventReceiver(events.OnPlayTrickEvent);
		}
	}

	[Fact]
	public void J54_SmileButtonShowsTheSmileOnTheRiderUntilItClears()
	{
		Login();
		var ride = Play();
		var smile = DB.GetItem<SmileInfo>("smile_1");
		var events = new NetworkEvents();
		NetworkService.AddEventReceiver(events.OnUseSmileEvent);
		var button = new GameObject("Smile").AddComponent<GUIItemViewRideSmileInfo>();
		button.item = smile;
		button.Use();
		NetworkService.RemoveEventReceiver(events.OnUseSmileEvent);

		var view = new GameObject("Smiles").AddComponent<Vellatix.Dirt.Views.GUIItemViewRidePlayerSmiles>();
		view.item = ride.localPlayer;
		Assert.Same(smile, view.lastUsedSmile);
		Assert.Equal(new[] { smile }, view.smiles);
		Assert.Equal("smile_1", events.smile.data["item"]);
		_game.Run(5.5f);
		Assert.False(view.hasUsedSmile);

		// Fifteen smiles a ride: the sixteenth is refused.
		for (int i = 1; i < 16; i++)
		{
			button.Use();
		}
		Assert.False(view.hasSmilesToUse);
		Assert.Equal(15, view.unitSmiles.currenUsages);
	}
}
