using System;
using System.Threading;
using Enumerable = System.Linq.Enumerable;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Vellatix.Server;
using Xunit;

/// <summary>
/// A storyline level chosen on the map of the booted game and started from its popup, the race on the ride
/// scene through the ride's screens, its end.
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

	// The views of that type on the shown frame or popup of that name.
	static T[] Views<T>(string form) where T : Component
	{
		return Enumerable.ToArray(Enumerable.Where(UnityEngine.Object.FindObjectsOfType<T>(), v => v.GetComponentInParent<GUIFormBase>()?.formInfo.name == form));
	}

	static T View<T>(string form, Func<T, bool> match = null) where T : Component
	{
		return Enumerable.First(Views<T>(form), v => match == null || match(v));
	}

	static bool Shown(string popup)
	{
		return GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>(popup));
	}

	// Boots (the server adding these fields to its answers; its players starting with seed's keys too) and logs in.
	internal void Login(params (string command, JObject fields)[] answers)
	{
		Login(null, answers);
	}

	void Login(JObject seed, params (string command, JObject fields)[] answers)
	{
		_game.Boot();
		_game.server.seed.Merge(seed);
		foreach (var answer in answers)
		{
			_game.server.answers[answer.command] = answer.fields;
		}
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>() != null && AppModules.GetInstance<ServerProfile>().isLoggedIn
			&& !Enumerable.Any(GameServer.instance.executedCommands) && Scenes.instance.state == SceneState.Ready, 30, "logged in");
	}

	// The main menu's map button opens the map (unless it shows); storyline_1's point on it opens the level's start popup.
	void OpenStartPopup()
	{
		var map = DB.GetItem<GUIFrameInfo>("Map");
		if (GUIFrames.instance.GetCurrentFrameInfo() != map)
		{
			GUIFrames.instance.GetCurrentFrame().transform.Find("Map").gameObject.SendMessage("OnClick");
			_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo() == map && !GUIFrames.instance.InProcess(), 10, "the map");
		}
		View<GUIItemViewPlayableInfo>("Map", p => p.info.name == "storyline_1").OpenLink();
		_game.RunUntil(() => Shown("StartLevelPopup"), 10, "the start popup");
	}

	// Presses the start popup's Play with the bike it offers; the stand-in server then sends the room (the player,
	// its two bots, the track "start|hill|finish"). Returns once the countdown is over.
	internal BaseRideNetwork Play()
	{
		OpenStartPopup();
		View<GUIItemViewPlayableInfo>("StartLevelPopup").Play();
		_game.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, 200, "the ride started");
		return (BaseRideNetwork)Ride.instance;
	}

	// The local bike crosses the finish line; returns once the rewards have come.
	internal RideReward Finish(BaseRideNetwork ride)
	{
		Find<RideFinishPoint>().gameObject.SendMessage("OnTriggerEnter", ride.localPlayer.unit.bike.GetComponent<Collider>());
		var reward = Ride.GetModule<RideReward>();
		_game.RunUntil(() => ride.isRideFinished && reward.rewardLoaded, 10, "the finish and its rewards");
		return reward;
	}

	// The results frame's exit to the main menu; returns once the hangar is shown.
	internal void ExitToMenu()
	{
		View<GUIItemViewRideExitTarget>("RideFinish", e => e.info.name == "exit_menu").Exit();
		_game.RunUntil(() => Scenes.instance.currentScene.name == "Hangar" && Scenes.instance.state == SceneState.Ready, 30, "the hangar");
	}

	[Fact]
	public void J04_LevelOnTheMapPlayedWithTheOfferedBikeStartsTheRace()
	{
		Login();
		var ride = Play();

		// The popup offered bike_1 (the player's upgraded bike) though the player chose none.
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
		// The loading and start popups are gone, the ride's frame shows the riders it loaded.
		Assert.False(Shown("RideLoadingPopup"));
		Assert.False(Shown("StartLevelPopup"));
		Assert.Same(DB.GetItem<GUIFrameInfo>("RideFrame"), GUIFrames.instance.GetCurrentFrameInfo());
		Assert.Equal(3, Enumerable.Count(Views<GUIItemViewLoadingPlayer>("RideFrame"), p => p.hasRidePlayer));
		Assert.Equal(3, Views<GUIItemViewRidePlayer>("RideFrame").Length);
		// The ride's data joined without a fault (no module, view, binding or action tree of it failed).
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Error") || p.StartsWith("Exception"));
	}

	[Fact]
	public void J04_OfTwoOwnedBikesTheOneTappedInTheStartPopupIsSent()
	{
		Login(("login", JObject.Parse("{profileData: {'bike_2@isUpgraded': true, 'bike_2@currentLevel': 1, 'bike_2@stylesMask': 1}}")));
		OpenStartPopup();
		_game.RunUntil(() => Views<GUIItemViewBikeInfoPlay>("StartLevelPopup").Length == 2, 5, "both bikes listed");
		// The row of the bike not offered is tapped.
		var picker = View<GUIItemViewChooseCurrentLevelBike>("StartLevelPopup");
		var row = View<GUIItemViewBikeInfoPlay>("StartLevelPopup", r => r.bike != picker.selectedBike);
		row.G_Choose();
		View<GUIItemViewPlayableInfo>("StartLevelPopup").Play();
		_game.RunUntil(() => _game.server.Received("storylineStartRide").Length > 0, 10, "the start command");
		Assert.Equal(row.bike.name, (string)_game.server.Received("storylineStartRide")[0]["bikeData"]["info"]);
	}

	[Fact]
	public void J05_KeysDriveTheBikeNitroIsUsedAKnockCrashesItRespawnAndPause()
	{
		Login();
		var ride = Play();
		var player = ride.localPlayer;
		var bike = player.unit.bike;

		// The platform's default mode (buttons): held throttle and tilt keys reach the bike, released they stop.
		var throttle = View<GUIViewRideInputKey>("RideFrame", k => k.keyInfo.name == "key_torque");
		var tiltLeft = View<GUIViewRideInputKey>("RideFrame", k => k.keyInfo.name == "key_tilt_left");
		throttle.SendMessage("OnPress", true);
		tiltLeft.SendMessage("OnPress", true);
		_game.Run(0.1f);
		Assert.Equal(1f, bike.rearWheel.motorInput);
		Assert.Equal(-1f, bike.GetComponent<BikeDynamic>().tilt);
		throttle.SendMessage("OnPress", false);
		tiltLeft.SendMessage("OnPress", false);
		_game.Run(0.1f);
		Assert.Equal(0f, bike.rearWheel.motorInput);
		Assert.Equal(0f, bike.GetComponent<BikeDynamic>().tilt);

		// The nitro key's click uses one charge and tells the server.
		var nitro = View<GUIItemViewAbilityInfo>("RideFrame");
		Assert.Equal(2, nitro.count);
		View<GUIViewRideInputKey>("RideFrame", k => k.keyInfo.name == "key_nitro").Click();
		_game.RunUntil(() => _game.server.Received("useAbility").Length > 0, 10, "useAbility");
		Assert.Equal("nitro_boost", (string)Assert.Single(_game.server.Received("useAbility"))["item"]);
		Assert.Equal(1, nitro.count);
		Assert.True(nitro.isUsing);

		// Past the hill's start: the checkpoint is the hill, the progress is measured between the start and finish points.
		var hill = Enumerable.ElementAt(ride.track.generatedItems, 1);
		bike.transform.position = new Vector3(0, 1, hill.start.z + 1);
		_game.Run(0.2f);
		Assert.Equal(1, player.stateData.pointId);
		Assert.Equal(Mathf.InverseLerp(ride.startWorldPoint.z, ride.endWorldPoint.z, hill.start.z + 1), player.stateData.rideProgress, 3);

		// A hard knock against a bot's bike wears out its durability (shown on the frame): the rider crashes.
		var durability = View<GUIItemViewPlayerDurability>("RideFrame");
		Assert.Equal(1f, durability.durabilityProgress);
		var botBike = ride.FindPlayer("bot_1").unit.bike.GetComponent<Collider>();
		bike.gameObject.SendMessage("OnCollisionStay", new Collision { collider = botBike, impulse = new Vector3(0, 500, 0), contacts = new ContactPoint[0] });
		_game.Run(0.1f);
		Assert.True(player.stateData.dead);
		Assert.Equal(0f, durability.durabilityProgress);
		Assert.True(player.unit.riderRagdoll.gameObject.activeSelf);
		Assert.Null(player.unit.rider);
		_game.RunUntil(() => !player.stateData.dead, 100, "the respawn");
		// A new bike, on the checkpoint, its front wheel on the hill's start, driven by the keys again.
		Assert.NotSame(bike, player.unit.bike);
		Assert.Equal(hill.start.z - 0.7f, player.unit.bike.transform.position.z, 3);
		Assert.NotNull(player.unit.rider);
		throttle.SendMessage("OnPress", true);
		_game.Run(0.1f);
		Assert.Equal(1f, player.unit.bike.rearWheel.motorInput);

		// Pause stops the game's time until its popup's Continue.
		View<GUIButtonStartAction>("RideFrame", b => b.target.name == "ride_pause").SendMessage("OnClick");
		_game.RunUntil(() => Shown("RidePausePopup"), 5, "the pause popup");
		Assert.Equal(0f, Time.timeScale);
		View<GUIButtonClosePopup>("RidePausePopup").Close();
		_game.RunUntil(() => Time.timeScale == 1f, 5, "the game going on");
		Assert.False(Shown("RidePausePopup"));
	}

	[Fact]
	public void J06_FinishShowsTheResultsAndRewardSlotsOneIsBoughtAndExitGoesBackToTheMainMenu()
	{
		// Reward slots for the level.
		const string rewards = "currentRewards: [{id: 'r1', target: 'storyline_1', rewards: [{item: 'coins', count: 100, bought: BOUGHT}, {item: 'gems', count: 2}]}]";
		Login(("login", JObject.Parse("{profileData: {" + rewards.Replace("BOUGHT", "false") + "}}")),
			("storylineFinishRide", JObject.Parse("{rewardCurrencies: [{gameResource: 'coins', count: 50}], ratingDelta: 12, completed: true, profileData: {'pack_1@currentLevel': 1}}")),
			("buyRewardSlot", JObject.Parse("{profileData: {" + rewards.Replace("BOUGHT", "true") + "}}")));
		var completed = new System.Collections.Generic.List<ICompletable>();
		ProfileCompletedItems.itemCompleted += completed.Add;
		var ride = Play();
		var player = ride.localPlayer;
		var reward = Finish(ride);
		Assert.True(player.stateData.finished);
		Assert.Equal(1, player.stateData.rideResultPosition);
		var data = Assert.Single(_game.server.Received("storylineFinishRide"));
		Assert.Equal("storyline_1", (string)data["item"]);
		Assert.Equal(1, (int)data["position"]);
		Assert.InRange((float)data["time"], 0f, ride.rideTime);

		// The results frame: the won race, its rewards, the riders by position.
		_game.RunUntil(() => Shown("RideRewardsPopup"), 10, "the rewards popup");
		Assert.Same(DB.GetItem<GUIFrameInfo>("RideFinish"), GUIFrames.instance.GetCurrentFrameInfo());
		var results = View<GUIViewRideFinish>("RideFinish");
		Assert.True(results.localPlayerWon);
		Assert.True(results.hasRewards);
		Assert.Equal(12, results.ratingDelta);
		var coins = Assert.Single(View<GUIViewRideRewards>("RideFinish").rewards);
		Assert.Equal("coins", coins.gameResource.name);
		Assert.Equal(50, coins.count);
		Assert.Same(player, Enumerable.First(results.playersByPosition));
		// Completed: no restart, and the level that the finish answer completes is told.
		Assert.False(View<RideDataStates>("RideFinish").canRestart);
		ProfileCompletedItems.itemCompleted -= completed.Add;
		Assert.Contains(DB.GetItem<StorylineLevelInfo>("storyline_1"), completed);

		// The level's reward slots (shuffled): the first reward's slot, the one the server's answer marks bought, bought through its view.
		var target = View<GUIItemViewRewardTarget>("RideRewardsPopup");
		Assert.Equal("r1", ((RideRewardData)target.rewardTarget.source).id);
		Assert.Equal(2, Views<GUIItemViewRewardTargetSlot>("RideRewardsPopup").Length);
		var slot = View<GUIItemViewRewardTargetSlot>("RideRewardsPopup", s => s.slotData.slotId == 0);
		slot.G_Buy();
		_game.RunUntil(() => slot.bought, 10, "the bought slot");
		var buy = Assert.Single(_game.server.Received("buyRewardSlot"));
		Assert.Equal("r1", (string)buy["rewardId"]);
		Assert.Equal(0, (int)buy["slotId"]);
		Assert.Equal("storyline_1", (string)buy["item"]);
		Assert.True(target.canContinue);
		View<GUIButtonClosePopup>("RideRewardsPopup").Close();
		_game.RunUntil(() => !Shown("RideRewardsPopup"), 5, "the rewards popup closed");

		ExitToMenu();
		Assert.True(Ride.instance == null);
		Assert.Null(AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry);
		Assert.Same(DB.GetItem<GUIFrameInfo>("MainMenu"), GUIFrames.instance.GetCurrentFrameInfo());
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Error") || p.StartsWith("Exception"));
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
	public void J28_FinishCarriesTheDistanceRiddenOnTheGroundAsTheQuestSteps()
	{
		Login();
		var ride = Play();
		var bike = ride.localPlayer.unit.bike;
		// A wheel on the ground (nothing collides here), then the bike 12.5 forward along the track.
		bike.rearWheel.gameObject.SendMessage("OnCollisionEnter", new Collision());
		_game.Run(0.1f);
		bike.transform.position += new Vector3(0, 0, 12.5f);
		_game.Run(0.1f);
		Finish(ride);
		Assert.Equal(12, (int)Assert.Single(_game.server.Received("storylineFinishRide"))["quest_distance"]);
	}

	[Fact]
	public void J07_RideJoinsItsPhotonRoomAndTheResultsReportAnotherRider()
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

		// The results list the riders by name; the bot's row reports it with a comment.
		Finish(ride);
		Assert.Contains(Views<GUIItemViewRidePlayerData>("RideFinish"), card => card.userName == "Bot One");
		var row = View<GUIItemViewRidePlayerReport>("RideFinish", r => r.player == other);
		row.comment = "too fast";
		row.Report();
		_game.RunUntil(() => row.reported, 10, "the report");
		var data = Assert.Single(_game.server.Received("reportPlayer"));
		Assert.Equal("too fast", (string)data["comment"]);
		Assert.Equal("bot_1", (string)data["playerId"]);
		Assert.Equal("Bot", (string)data["playerType"]);
		Assert.False((bool)data["playerFinished"]);
		Assert.Equal(1, (int)data["senderFinishPosition"]);
		Assert.True((bool)data["wasConnected"]);
		Assert.True((bool)data["connected"]);
	}

	[Fact]
	public void J08_BotRidesCrashesWhenStuckAndFinishesAhead()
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
		// Its AI gives it full throttle once the race is on.
		_game.Run(0.1f);
		Assert.Equal(1f, bot.unit.bike.rearWheel.motorInput);

		// Nothing moves the bike here: a bot without progress for 3 s is crashed, then respawned.
		IRidePlayer crashed = null;
		Action<IRidePlayer> onDie = p => crashed = p == bot ? p : crashed;
		Ride.playerDie += onDie;
		_game.RunUntil(() => crashed == bot, 10, "the stuck bot's crash");
		Ride.playerDie -= onDie;
		_game.RunUntil(() => !bot.stateData.dead, 100, "the bot's respawn");
		_game.Run(0.1f);
		Assert.Equal(1f, bot.unit.bike.rearWheel.motorInput);

		var finishPoint = Find<RideFinishPoint>().gameObject;
		finishPoint.SendMessage("OnTriggerEnter", bot.unit.bike.GetComponent<Collider>());
		_game.RunUntil(() => bot.stateData.finished, 5, "the bot's finish");
		Assert.False(ride.isRideFinished);
		finishPoint.SendMessage("OnTriggerEnter", ride.localPlayer.unit.bike.GetComponent<Collider>());
		_game.RunUntil(() => ride.isRideFinished, 5, "the finish");
		Assert.Equal(1, bot.stateData.rideResultPosition);
		Assert.Equal(2, ride.localPlayer.stateData.rideResultPosition);
		Assert.False(ride.isLocalPlayerWin);
		// The bots' spawns read their bikes after the bikes' Start (each spawn threw before).
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Exception"));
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
	public void J54_SmileButtonsOfThePlayersPackShowTheSmileOnTheRiderUntilItClears()
	{
		Login(JObject.Parse("{userSmiles: 'smile_pack_2', userAvatar: 'avatar_2'}"));
		var ride = Play();
		// The room's entry of the player keeps the card's items.
		Assert.Same(DB.GetItem<AvatarInfo>("avatar_2"), ride.localPlayer.playerData.userAvatarInfo);
		var events = new NetworkEvents();
		NetworkService.AddEventReceiver(events.OnUseSmileEvent);
		// The ride frame's smile buttons: the local player's smile pack; each is sent and shown on the rider.
		var buttons = Views<GUIItemViewRideSmileInfo>("RideFrame");
		Assert.Equal(new[] { "smile_2", "smile_4" }, Enumerable.Select(buttons, b => b.info.name));
		var view = View<GUIItemViewRidePlayerSmiles>("RideFrame");
		Assert.Same(ride.localPlayer, view.player);
		foreach (var button in buttons)
		{
			button.Use();
			Assert.Same(button.info, view.lastUsedSmile);
			Assert.Equal(button.info.name, events.smile.data["item"]);
		}
		NetworkService.RemoveEventReceiver(events.OnUseSmileEvent);
		_game.Run(5.5f);
		Assert.False(view.hasUsedSmile);

		// Fifteen smiles a ride: the sixteenth is refused.
		for (int i = 2; i < 16; i++)
		{
			buttons[0].Use();
		}
		Assert.False(view.hasSmilesToUse);
		Assert.Equal(15, view.unitSmiles.currenUsages);
	}

	[Fact]
	public void RideClockMovesWithRealTime()
	{
		// The ride's timer (race time, countdown, finish time) follows the network clock, a date in seconds.
		Login();
		var ride = Play();
		var before = ride.timer;
		Thread.Sleep(1500);
		Assert.InRange(ride.timer - before, 1.4, 10);
	}

	[Fact]
	public void StartRefusedByTheServerLeavesNoLevelSetSoPlayStartsLater()
	{
		Login(("storylineStartRide", JObject.Parse("{result: false}")));
		OpenStartPopup();
		View<GUIItemViewPlayableInfo>("StartLevelPopup").Play();
		// The player closes the server's error message.
		_game.RunUntil(() => Shown("ServerErrorPopup"), 10, "the error message");
		GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("ServerErrorPopup"));
		_game.RunUntil(() => !AppModules.GetInstance<ServerMatchmaking>().starting, 10, "the refused start");
		Assert.Null(AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry);
		Assert.False(Shown("RideLoadingPopup"));
		Assert.Equal("Hangar", Scenes.instance.currentScene.name);

		_game.server.answers.TryRemove("storylineStartRide", out _);
		var ride = Play();
		Assert.Equal("storyline_1", ride.levelEntry.info.name);
		Assert.Equal(2, _game.server.Received("storylineStartRide").Length);
	}

	[Fact]
	public void AutoTorqueModeDrivesTheBikeWithoutKeysAndBrakesItAfterTheFinish()
	{
		Login();
		DB.GetItem<AppSettingInfo>("ride_input").item = DB.GetItem<RideInputModeInfo>("AutoTorque");
		var ride = Play();
		var bike = ride.localPlayer.unit.bike;
		_game.Run(0.1f);
		Assert.Equal(1f, bike.rearWheel.motorInput);
		Assert.Equal(0f, bike.rearWheel.brakeInput);

		Finish(ride);
		_game.Run(0.1f);
		Assert.Equal(0f, bike.rearWheel.motorInput);
		Assert.Equal(1f, bike.rearWheel.brakeInput);
	}

	[Fact]
	public void RestartFromTheResultsRacesAgainThenContinueGoesBackToTheMap()
	{
		Login();
		var first = Play();
		Finish(first);
		// Not completed (the server's answer says no): the level can be ridden again.
		Assert.True(View<RideDataStates>("RideFinish").canRestart);
		View<GUIViewRide>("RideFinish").Restart();
		_game.RunUntil(() => Ride.instance != null && Ride.instance != first && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, 200, "the race again");
		Assert.Equal(2, _game.server.Received("storylineStartRide").Length);
		Assert.Same(DB.GetItem<GUIFrameInfo>("RideFrame"), GUIFrames.instance.GetCurrentFrameInfo());

		// The results' Continue leaves the race for the scene before it (not the race restarted), on the level's map.
		Finish((BaseRideNetwork)Ride.instance);
		View<GUIViewRideFinish>("RideFinish").Continue();
		_game.RunUntil(() => Scenes.instance.currentScene.name == "Hangar" && Scenes.instance.state == SceneState.Ready, 30, "the hangar");
		Assert.Same(DB.GetItem<GUIFrameInfo>("Map"), GUIFrames.instance.GetCurrentFrameInfo());
		Assert.Equal("motocross", View<GUIViewRideSceneMap>("Map").sceneInfo.name);
	}

	[Fact]
	public void RewardBonusAdOnTheResultsIsClaimedOnlyAfterAnAdWasWatched()
	{
		Login();
		var ride = Play();
		Finish(ride);
		var rewards = View<GUIViewRideRewards>("RideFinish");

		// No ad from the network: nothing is claimed.
		rewards.GetBonus();
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("claimRideBonus"));
		Assert.False(rewards.hasRewardBonus);

		Heyzap.HeyzapAds.testAdsAvailable = true;
		try
		{
			Heyzap.HZIncentivizedAd.Fetch();
			_game.server.answers["claimRideBonus"] = JObject.Parse("{rewardCurrencies: [{gameResource: 'coins', count: 25}]}");
			rewards.GetBonus();
			_game.RunUntil(() => rewards.hasRewardBonus, 10, "the bonus");
		}
		finally
		{
			Heyzap.HeyzapAds.testAdsAvailable = false;
		}
		Assert.Single(_game.server.Received("claimRideBonus"));
		Assert.Equal(25, Assert.Single(rewards.rideRewardBonus.rewardCurrencies).count);
	}

	[Fact]
	public void BackDuringTheRaceLeavesItForTheMainMenuWithoutAFinish()
	{
		Login();
		Play();
		// The device's back key on the ride frame: its ride view takes it as the exit.
		Find<GUIBackFrameButton>().Back();
		_game.RunUntil(() => Scenes.instance.currentScene.name == "Hangar" && Scenes.instance.state == SceneState.Ready, 30, "the hangar");
		Assert.True(Ride.instance == null);
		Assert.Null(AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry);
		Assert.Same(DB.GetItem<GUIFrameInfo>("MainMenu"), GUIFrames.instance.GetCurrentFrameInfo());
		Assert.Empty(_game.server.Received("storylineFinishRide"));
	}

	[Fact]
	public void GlobalRankedFinishCrossingARankShowsTheRankPopup()
	{
		Login(("login", JObject.Parse("{profileData: {globalRating: 950}}")),
			("globalRankedFinishRide", JObject.Parse("{profileData: {globalRating: 1010}}")));
		AppModules.GetInstance<GUIGame>().ShowMenu(DB.GetItem<GUIFrameInfo>("Ranked"));
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo() == DB.GetItem<GUIFrameInfo>("Ranked") && !GUIFrames.instance.InProcess(), 10, "the ranked frame");
		View<GUIItemViewPlayableScoreInfo>("Ranked", v => v.info.name == "global_ranked_1").ShowPlayMenu();
		_game.RunUntil(() => Shown("RankedStartLevelPopup"), 10, "the start popup");
		View<GUIItemViewPlayableBaseInfo>("RankedStartLevelPopup").Play();
		_game.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, 200, "the ride started");

		// The rating went from rank_1 to rank_2: after the results, the rank popup shows the change.
		Finish((BaseRideNetwork)Ride.instance);
		_game.RunUntil(() => Shown("RideRankPopup"), 10, "the rank popup");
		var rank = View<GUIViewRideGlobalRankedLevelModule>("RideRankPopup");
		Assert.True(rank.earnRank);
		Assert.Equal("rank_2", rank.rankAtFinish.name);
		Assert.Equal(60, rank.deltaRating);
		View<GUIButtonClosePopup>("RideRankPopup").Close();
		_game.RunUntil(() => !Shown("RideRankPopup"), 5, "the rank popup closed");
		// The level's place is read from its own world board at start and finish.
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Exception"));
	}
}
