using System;
using Heyzap;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Xunit;

/// <summary>
/// The map and the game modes (J4's level choice, J33-J38) through their screens on the booted game: the map (the
/// main menu's map button runs its action), the mode frames (shown by GUIGame.ShowMenu, as a menu entry opens them)
/// and the modules' start popups, acted on through the views they hold.
/// </summary>
[Collection("Game")]
public class ModesScreensTests
{
	readonly GameFixture _game;

	public ModesScreensTests(GameFixture game)
	{
		_game = game;
	}

	// Boots with these profile keys added to the server's profile and waits at the main menu.
	void Boot(string profile = "{}")
	{
		_game.Boot();
		_game.server.seed.Merge(JObject.Parse(profile));
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo() == UnityEngine.Object.FindObjectOfType<GUIStartFrame>()?.frameInfo
			&& !GUIFrames.instance.InProcess(), 60, "at the main menu");
		Idle();
	}

	void Idle()
	{
		_game.Run(0.5f);
		_game.Idle();
	}

	void Answer(string command, string result)
	{
		_game.server.answers[command] = JObject.Parse(result);
	}

	JObject Sent(string command, float seconds = 10)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, seconds, command + " sent");
		return _game.server.Received(command).Last();
	}

	static string Time(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(seconds).ToString("o");
	}

	GameObject Menu(string frame)
	{
		var info = DB.GetItem<GUIFrameInfo>(frame);
		AppModules.GetInstance<GUIGame>().ShowMenu(info);
		return Frame(frame);
	}

	// The main menu's map button.
	GameObject Map()
	{
		GUIFrames.instance.GetCurrentFrame().transform.Find("Map").gameObject.SendMessage("OnClick");
		return Frame("Map");
	}

	GameObject Frame(string frame)
	{
		var info = DB.GetItem<GUIFrameInfo>(frame);
		_game.RunUntil(() => GUIFrames.instance.IsShowed(info) && !GUIFrames.instance.InProcess(), 10, frame + " shown");
		// Its list items show on their first frame.
		_game.Run(0.1f);
		return GUIFrames.instance.GetComponent(info).gameObject;
	}

	GameObject Popup(string popup)
	{
		var screen = _game.WaitPopup(popup);
		_game.Run(0.1f);
		return screen;
	}

	// The view of that list item (of the item named so) under the screen.
	static T Item<T>(GameObject screen, string name) where T : GUIItemView
	{
		return screen.GetComponentsInChildren<T>().First(v => v.item is DBItem d ? d.name == name : v.item is IUnique u && u.name == name);
	}

	// The second bike owned (the first is every player's).
	const string Bike2 = "'bike_2@isUpgraded': true, 'bike_2@currentLevel': 1, 'bike_2@stylesMask': 1";

	// Play on a start popup: the popup lists its picker's bikes, the second bike's row is tapped, then the level's
	// view plays; the race goes with the bike given (bike_2 if owned, else the first). The popup is gone once it starts.
	JObject Play(string popup, string command, string bike)
	{
		var screen = Popup(popup);
		Assert.Equal(new[] { "bike_1", "bike_2" }, screen.GetComponentsInChildren<GUIItemViewBikeInfoPlay>().Select(r => r.bike.name));
		Item<GUIItemViewBikeInfoPlay>(screen, "bike_2").G_Choose();
		screen.GetComponentInChildren<GUIItemViewPlayableBaseInfo>().Play();
		var sent = Sent(command);
		Assert.Equal(bike, (string)sent["bikeData"]["info"]);
		Gone(popup);
		return sent;
	}

	void Gone(string popup)
	{
		_game.RunUntil(() => !GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>(popup)), 10, popup + " gone");
	}

	[Fact]
	public void J04_LevelChosenOnTheMapOpensItsStartPopup()
	{
		Boot();
		var map = Map();
		var view = map.GetComponent<GUIViewRideSceneMap>();
		Assert.Equal("motocross", view.sceneInfo.name);
		Assert.Equal(new[] { "storyline_1", "storyline_2", "stage_1", "stage_2", "grind_point_1", "grind_point_2", "bike_point_slot_1", "bike_point_slot_2" },
			map.GetComponentsInChildren<GUIItemViewMapItem>().Select(p => p.dbItem.name));
		// Each point where the scene's map points put it; the map opened on the level to play.
		Assert.Equal(new Vector3(-300, -100, 0), Item<GUIItemViewMapItem>(map, "storyline_1").transform.localPosition);
		Assert.Equal(new Vector3(300, -50, 0), Item<GUIItemViewMapItem>(map, "bike_point_slot_2").transform.localPosition);
		Assert.Equal(new Vector3(300, 100, 0), map.GetComponentInChildren<UIPanel>().transform.localPosition);

		// The second level stays locked until the first is done: no popup.
		Item<GUIItemViewPlayableInfo>(map, "storyline_2").ShowPlayMenu();
		_game.Run(0.5f);
		Assert.False(GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("StartLevelPopup")));

		// The first is chosen: the map, already open, focuses on it and its start popup opens.
		Item<GUIViewMapScrollFocus>(map, "storyline_1").SetFocus();
		Assert.Equal("storyline_1", view.targetItem.name);
		Item<GUIItemViewPlayableInfo>(map, "storyline_1").OpenLink();
		Assert.Same(view, GUIFrames.instance.GetCurrentFrame().GetComponent<GUIViewRideSceneMap>());
		Assert.Equal("storyline_1", (string)Play("StartLevelPopup", "storylineStartRide", "bike_1")["item"]);
	}

	[Fact]
	public void J33_RankedFrameShowsRanksAndSeasonsAndPlaysARankedLevel()
	{
		Boot("{'globalRating': 1200, 'ranked_1@rating': 900, 'ranked_1@points': 2, 'ranked_2@rating': 1500, 'seasonIndex': 2, 'seasonEndsAt': '" + Time(3600) + "', 'hasSeasonReward': true}");
		// Leaving the app schedules the season's end and its reward (an hour after the next season starts).
		var scheduled = Prime31.EtceteraAndroid.scheduledNotifications;
		scheduled.Clear();
		EngineHost.Pause(true);
		Assert.InRange(Assert.Single(scheduled, n => n.title == "The season is over").secondsFromNow, 3590, 3600);
		Assert.InRange(Assert.Single(scheduled, n => n.title == "Your season reward is waiting").secondsFromNow, 7190, 7200);
		EngineHost.Pause(false);

		var frame = Menu("Ranked");
		Assert.Equal("rank_2", frame.GetComponent<GUIViewProfileRating>().currentRank.name);
		var global = frame.GetComponent<GUIViewGlobalRating>();
		Assert.Equal("rank_2", global.globalRank.name);
		Assert.Equal("player_division_2", global.globalDivision.name);
		// The global board the view lists loads its players.
		Assert.Equal("global_top", Assert.Single(frame.GetComponentsInChildren<GUIItemViewLeaderboardInfo>()).gameLeaderboardInfo.name);
		Sent("getGlobalPlayers");
		Assert.Equal(new[] { "rank_1", "rank_2" }, frame.GetComponentInChildren<GUIViewRanks>().GetComponentsInChildren<GUIItemViewPlayerRankInfo>().Select(v => v.info.name));
		Assert.Equal(new[] { "league_1", "league_2" }, frame.GetComponentsInChildren<GUIItemViewGameLeagueInfo>().Select(v => v.info.name));
		Assert.True(Item<GUIItemViewGameDivisionInfo>(frame, "division_2").isCurrent);
		var seasons = frame.GetComponentInChildren<GUIViewSeasons>();
		Assert.Equal(3, seasons.currentSeasonIndex);
		Assert.True(seasons.seasonIsActive);
		Assert.Equal(new[] { "rank_1", "player_division_1", "rank_2", "player_division_2" },
			seasons.GetComponentsInChildren<GUIListItem>().Select(i => ((DBItem)i.item).name));
		Assert.True(Item<GUIItemViewDivisionInfo>(seasons.gameObject, "player_division_2").isCurrent);

		// The level's own rating picks its rank; the second level opens at the second rank.
		var level = Item<GUIItemViewRankedLevelInfo>(frame, "ranked_1");
		Assert.Equal("rank_1", level.currentRank.name);
		Assert.True(level.GetComponentsInChildren<GUIItemViewLevelRankEntry>()[0].isCurrentRank);
		Assert.Equal("ranked_1_world", Item<GUIItemViewRankedLevelInfoLeaderboard>(frame, "ranked_1").leaderboardInfo.name);
		Assert.Equal(2, Item<GUIItemViewPlayableScoreInfo>(frame, "ranked_1").currentPoints);
		// Each of the two ranks fills half the bar: halfway through the last rank is three quarters.
		Assert.Equal(0.75f, Item<GUIItemViewRankedLevelInfo>(frame, "ranked_2").ratingProgress, 3);
		Item<GUIItemViewPlayableScoreInfo>(frame, "ranked_2").ShowPlayMenu();
		_game.Run(0.5f);
		Assert.False(GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("RankedStartLevelPopup")));

		Answer("claimSeasonReward", "{'rewards': [{'item': 'gems', 'count': 10}]}");
		seasons.ClaimReward();
		Sent("claimSeasonReward");
		Popup("FreeRewardsPopup");
		Assert.False(seasons.hasReward);
	}

	[Fact]
	public void J34_StageRewardOnTheMapOpensTheNextStage()
	{
		// The first level done, its stage's reward not taken yet.
		Boot("{'pack_1@currentLevel': 1}");
		var map = Map();
		var pack = map.GetComponentInChildren<GUIItemViewStorylineLevelPackInfo>();
		Assert.Equal("pack_1", pack.packInfo.name);
		Assert.Equal(1, pack.completedLevelsCount);
		Assert.Equal(2, pack.stagesCount);
		// The second scene's pack opens once the first is done.
		Assert.Equal(new[] { "motocross", "enduro" }, map.GetComponentsInChildren<GUIItemViewRideSceneInfo>().Select(v => v.sceneInfo.name));
		Assert.True(Item<GUIItemViewRideSceneInfo>(map, "enduro").packInfo.IsLocked());
		var stage = Item<GUIItemViewStorylineStageInfo>(map, "stage_1");
		Assert.True(stage.stageEntry.hasReward);
		// The map's current stage is the one whose reward waits, and none once it is taken.
		var view = map.GetComponent<GUIViewRideSceneMap>();
		Assert.Same(stage.item, view.currentStage);
		var next = Item<GUIItemViewStorylineLevelInfo>(map, "storyline_2");
		Assert.True(next.isCurrentLevel);
		Assert.False(next.canShow);

		Answer("releaseStorylineStageReward", "{'rewards': [{'item': 'coins', 'count': 200}], 'profileData': {'pack_1@currentStage': 1}}");
		stage.GetReward();
		Assert.Equal("stage_1", (string)Sent("releaseStorylineStageReward")["item"]);
		Popup("FreeRewardsPopup");
		Assert.True(stage.stageEntry.rewarded);
		Assert.Null(view.currentStage);
		Assert.True(next.canShow);
	}

	[Fact]
	public void J35_GrindPointAttemptsComeBackByAdAndPurchase()
	{
		// All three attempts of the first grind point used 500 s ago: the first comes back at 600 s.
		Boot("{" + Bike2 + ", 'pack_1@currentLevel': 1, 'grind_point_1@points': 4, 'grind_point_1@currentAttempts': 3, 'grind_point_1@lastUse': '" + Time(-500) + "'}");
		var map = Map();
		Item<GUIItemViewPlayableInfo>(map, "grind_point_1").ShowPlayMenu();
		var popup = Popup("GrindPointPopup");
		var grind = popup.GetComponentInChildren<GUIItemViewGrindPointInfo>();
		Assert.Equal(4, grind.currentPoints);
		Assert.Equal(0, grind.attemptsLeft);
		Assert.InRange(grind.secondsToNextAttempt, 50, 100);
		Assert.Equal(new[] { false, false, false }, popup.GetComponentsInChildren<GUIItemViewGrindPointAttemptEntry>().Select(a => a.ready));
		var level = popup.GetComponentInChildren<GUIItemViewPlayableInfo>();
		level.Play();
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("grindPointStartRide"));

		// An ad brings one back.
		HeyzapAds.testAdsAvailable = true;
		try
		{
			HZIncentivizedAd.Fetch();
			Answer("claimAdsReward", "{'profileData': {'grind_point_1@currentAttempts': 2}}");
			grind.ShowAttemptAds();
			Assert.Equal("grind_point_1", (string)Sent("claimAdsReward")["item"]);
		}
		finally
		{
			HeyzapAds.testAdsAvailable = false;
		}
		_game.RunUntil(() => grind.attemptsLeft == 1, 10, "an attempt back");

		Answer("buyGrindPointAttempts", "{'profileData': {'grind_point_1@currentAttempts': 0}}");
		grind.BuyAttempts();
		Assert.Equal("grind_point_1", (string)Sent("buyGrindPointAttempts")["item"]);
		_game.RunUntil(() => grind.attemptsLeft == 3, 10, "the attempts bought");
		Assert.Equal("grind_point_1", (string)Play("GrindPointPopup", "grindPointStartRide", "bike_2")["item"]);
	}

	[Fact]
	public void J36_BikeSlotStageRewardUnlocksTheNextSlot()
	{
		// Both levels of the first slot done, its first stage's reward taken.
		Boot("{'bike_2@isUpgraded': true, 'bike_point_slot_1@currentLevel': 2, 'bike_point_slot_1@currentStage': 1}");
		var map = Map();

		// The second slot's level stays locked while the first slot is not done.
		Item<GUIItemViewBikePointSlotInfo>(map, "bike_point_slot_2").ShowMenu();
		var popup = Popup("BikePointSlotPopup");
		Assert.Equal("bike_point_slot_2", popup.GetComponent<GUIItemViewBikePointSlotInfo>().slotInfo.name);
		Item<GUIItemViewPlayableInfo>(popup, "bike_point_3").Play();
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("bikePointStartRide"));

		Item<GUIItemViewBikePointSlotInfo>(map, "bike_point_slot_1").ShowMenu();
		_game.RunUntil(() => popup.GetComponent<GUIItemViewBikePointSlotInfo>().slotInfo.name == "bike_point_slot_1", 5, "the first slot shown");
		Assert.Equal(new object[] { 1, "bike_point_1", "bike_point_stage_1", 2, "bike_point_2", "bike_point_stage_2" },
			popup.GetComponentsInChildren<GUIItemViewBikeSlotPoints>()[0].points.Select(p => p is DBItem d ? d.name : p));
		Answer("releaseBikePointStageReward", "{'rewards': [{'item': 'coins', 'count': 100}], 'profileData': {'bike_point_slot_1@currentStage': 2}}");
		Item<GUIItemViewBikePointStageInfo>(popup, "bike_point_stage_2").GetReward();
		Assert.Equal("bike_point_stage_2", (string)Sent("releaseBikePointStageReward")["item"]);
		var unlocks = AppModules.GetInstance<UnlocksQueue>();
		_game.RunUntil(() => unlocks.hasUnlocks, 10, "the second slot unlocked");
		Assert.Equal("BikePointUnlockPopup", unlocks.GetCurrentUnlock().popup.name);
		Assert.Equal("bike_point_slot_2", ((DBItem)unlocks.GetCurrentUnlock().item).name);

		Item<GUIItemViewBikePointSlotInfo>(map, "bike_point_slot_2").ShowMenu();
		_game.RunUntil(() => popup.GetComponent<GUIItemViewBikePointSlotInfo>().slotInfo.name == "bike_point_slot_2", 5, "the second slot shown");
		var level = Item<GUIItemViewPlayableInfo>(popup, "bike_point_3");
		level.GetComponent<GUIItemViewChooseCurrentLevelBike>().ResetBike();
		level.Play();
		Assert.Equal("bike_point_3", (string)Sent("bikePointStartRide")["item"]);
		Gone("BikePointSlotPopup");
	}

	[Fact]
	public void J37_EventsFrameLoadsTheBoardClaimsAndPlays()
	{
		// e1 runs now; e2 is over and its rewards are here; e3's rewards are due and not here yet.
		Boot("{'regularEvents': ["
			+ "{'id': 'e1', 'name': 'event_1', 'startedAt': '" + Time(-3600) + "', 'finishedAt': '" + Time(3600) + "', 'rewardsAt': '" + Time(7200) + "', 'scene': 'motocross', 'points': 120, 'milestones': [{'index': 0, 'points': 100}, {'index': 1, 'points': 250}]},"
			+ "{'id': 'e2', 'name': 'event_2', 'startedAt': '" + Time(-7200) + "', 'finishedAt': '" + Time(-3600) + "', 'rewardsAt': '" + Time(-60) + "', 'scene': 'motocross', 'points': 10, 'milestones': [], 'rewards': []},"
			+ "{'id': 'e3', 'name': 'event_3', 'startedAt': '" + Time(-7200) + "', 'finishedAt': '" + Time(-3600) + "', 'rewardsAt': '" + Time(-60) + "', 'scene': 'motocross', 'points': 10, 'milestones': []}]}");
		var frame = Menu("Events");
		var e1 = Item<GUIItemViewRegularEventItem>(frame, "event_1");
		Assert.True(e1.started);
		Assert.Equal(250, e1.currentMilestone.points);
		Assert.Equal(new[] { true, false }, e1.GetComponentsInChildren<GUIItemViewRegularEventMilestone>().Select(m => m.earned));
		Assert.True(Item<GUIItemViewRegularEventItem>(frame, "event_2").hasRewards);

		Answer("loadEventLeaderboard", "{'players': [{'_id': 'p1', 'userName': 'Ann', 'score': 300, 'index': 0}]}");
		var board = e1.GetComponent<GUIItemViewIGameLeaderboardController>();
		board.ReloadLeaderboard();
		Assert.Equal("event_1", (string)Sent("loadEventLeaderboard")["item"]);
		_game.RunUntil(() => e1.GetComponentInChildren<GUIItemViewGameLeaderboardPlayer>() != null, 10, "the board listed");
		Assert.Equal("Ann", e1.GetComponentInChildren<GUIItemViewGameLeaderboardPlayer>().player.userName);

		Answer("loadEventGlobalReward", "{'playerCount': 150, 'rewards': [{'users': 100, 'item': 'coins', 'count': 50}, {'users': 1000, 'item': 'gems', 'count': 5}]}");
		e1.RefreshGlobalReward();
		Assert.Equal("event_1", (string)Sent("loadEventGlobalReward")["item"]);
		_game.RunUntil(() => e1.hasGlobalRewardData, 10, "the global rewards");
		Assert.Equal(150, e1.currentPlayerCount);

		Answer("claimEventReward", "{'rewards': [{'item': 'gems', 'count': 3}]}");
		Item<GUIItemViewRegularEventItem>(frame, "event_2").ClaimReward();
		Assert.Equal("event_2", (string)Sent("claimEventReward")["item"]);
		Popup("FreeRewardsPopup");
		// The events are asked for again once the update's cooldown is over.
		Sent("updateEvents", 40);
	}

	[Fact]
	public void J38_TutorialRankedHintLeadsToItsFirstLevel()
	{
		Boot("{" + Bike2 + "}");
		var frame = Menu("TutorialRanked");
		Assert.True(frame.GetComponent<GUIViewTutorialRankedLevels>().hasUncompletedTutorialLevels);
		var state = frame.GetComponent<GUIViewTutorialState>();
		_game.RunUntil(() => state.hasElements, 5, "the hint shown");
		var first = Item<GUIItemViewPlayableBaseInfo>(frame, "tutorial_ranked_1");
		var element = Assert.Single(frame.GetComponent<GUIViewTutorialActiveElement>().currentElements);
		Assert.Same(first.transform, element.transform.parent);

		// The second level opens after the first.
		Item<GUIItemViewPlayableBaseInfo>(frame, "tutorial_ranked_2").ShowPlayMenu();
		_game.Run(0.5f);
		Assert.False(GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("TutorialRankedStartLevelPopup")));

		// The tap on the highlighted button ends the hint, which counts once, and opens the level.
		element.gameObject.SendMessage("OnClick");
		first.ShowPlayMenu();
		Assert.False(state.hasElements);
		var changes = (JArray)Sent("syncTutorialActions")["changes"];
		Assert.Equal("tutorial_action_1", (string)changes[0]["item"]);
		Assert.Equal(1, (int)changes[0]["count"]);
		Assert.False(AppModules.GetInstance<AppActions>().GetAction(DB.GetItem<AppActionInfo>("tutorial_hint")).canStart);
		Assert.Equal("tutorial_ranked_1", (string)Play("TutorialRankedStartLevelPopup", "tutorialRankedStartRide", "bike_2")["item"]);
	}

	// Ranked levels and events have score entries, not full ones: their modules' own start popups hold the score
	// view, whose Play starts the ride (the full view's attempts check threw InvalidCastException on them), with the
	// bike whose row was tapped if owned (bike_2 not owned in the second: the level does not allow it).
	[Theory]
	[InlineData("Ranked", "ranked_1", "RankedStartLevelPopup", "rankedStartRide", "bike_2")]
	[InlineData("Ranked", "global_ranked_1", "RankedStartLevelPopup", "globalRankedStartRide", "bike_1")]
	[InlineData("Events", "event_1", "EventStartLevelPopup", "regularEventStartRide", "bike_2")]
	public void ScoreLevels_PlayFromTheirModulesStartPopups(string frame, string level, string popup, string command, string bike)
	{
		Boot("{" + (bike == "bike_2" ? Bike2 + ", " : "") + "'regularEvents': [{'id': 'e1', 'name': 'event_1', 'startedAt': '" + Time(-3600) + "', 'finishedAt': '" + Time(3600) + "', 'rewardsAt': '" + Time(7200) + "', 'scene': 'motocross', 'points': 0, 'milestones': [{'index': 0, 'points': 100}]}]}");
		Item<GUIItemViewPlayableScoreInfo>(Menu(frame), level).ShowPlayMenu();
		Assert.Equal(level, (string)Play(popup, command, bike)["item"]);
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Exception"));
	}

	// A ranked level's reward is the ride reward the server put on it: none, nothing to show (the claim threw on
	// it); one, its slots.
	[Fact]
	public void RankedLevelReward_ShowsTheRideRewardOnlyWhenThereIsOne()
	{
		Boot();
		var level = Item<GUIItemViewRankedLevelInfo>(Menu("Ranked"), "ranked_1");
		level.ClaimReward();
		Sent("claimRankedLevelReward");
		Idle();
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Exception"));
		Assert.False(GUIGame.IsPopupShowed(DB.GetItem<GUIPopupInfo>("RewardsPopup")));

		Answer("claimRankedLevelReward", "{'profileData': {'currentRewards': [{'id': 'r1', 'target': 'ranked_1', 'rewards': [{'item': 'coins', 'count': 100}, {'item': 'gems', 'count': 2}]}]}}");
		level.ClaimReward();
		Popup("RewardsPopup");
		Assert.Equal(2, AppModules.GetInstance<ProfileRewards>().currentRideRewards[0].rewards.Length);
	}
}
