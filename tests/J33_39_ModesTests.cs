using System;
using Newtonsoft.Json.Linq;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

/// <summary>
/// Game modes (J33-J39) through the booted game: ranked levels and seasons, storyline, grind points,
/// bike level points, regular events, tutorial and challenges. The stand-in server answers what the
/// real one would (profile changes, rewards) where a job needs it.
/// </summary>
[Collection("Game")]
public class ModesTests
{
	readonly GameFixture _game;

	public ModesTests(GameFixture game)
	{
		_game = game;
	}

	// Boots and logs in with these profile keys added to the server's profile; waits for the commands
	// the start sends itself (one foreground command runs at a time).
	void Login(JObject profile)
	{
		_game.Boot();
		_game.server.seed.Merge(profile);
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>().isLoggedIn, 60, "logged in");
		Idle();
	}

	void Idle()
	{
		_game.Run(0.5f);
		_game.RunUntil(() => !GameServer.instance.executedCommands.Any(), 10, "no command running");
	}

	// Runs frames until the server got that command; its data.
	JObject Sent(string command, float seconds = 10)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, seconds, command + " sent");
		return _game.server.Received(command)[0];
	}

	void WaitShown(string popup)
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		_game.RunUntil(() => GUIPopups.instance.GetState(info) == GUIModuleState.Ready, 10, popup + " shown");
	}

	static string Time(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(seconds).ToString("o");
	}

	[Fact]
	public void J33_RankedLevels_RatingPicksRankAndClaimShowsRewards()
	{
		Login(new JObject { { "globalRating", 1200 }, { "ranked_1@rating", 1100 }, { "ranked_1@points", 2 },
			{ "seasonIndex", 2 }, { "seasonEndsAt", Time(3600) }, { "hasSeasonReward", true } });
		var rank2 = DB.GetItem<PlayerRankInfo>("rank_2");
		Assert.Equal(1200, Profile.instance.rating);
		Assert.Same(rank2, Profile.instance.currentRankInfo);
		Assert.Same(DB.GetItem<PlayerDivisionInfo>("player_division_2"), Profile.instance.rating.GetDivision());
		var levels = AppModules.GetInstance<RankedLevels>();
		var entry = levels.GetItemEntry(DB.GetItem<RankedLevelInfo>("ranked_1"));
		Assert.Equal(1100, entry.currentRating);
		Assert.Equal(2, entry.currentPoints);
		Assert.Same(rank2, entry.currentRankEntry.info);

		// The server grants a ride reward for the level; the claim shows its slots.
		_game.server.answers["claimRankedLevelReward"] = JObject.Parse("{\"profileData\": {\"currentRewards\": [{\"id\": \"r1\", \"target\": \"ranked_1\", \"rewards\": [{\"item\": \"coins\", \"count\": 100}, {\"item\": \"gems\", \"count\": 2}]}]}}");
		levels.ClaimLevelReward(entry.info);
		Assert.Equal("ranked_1", (string)Sent("claimRankedLevelReward")["item"]);
		WaitShown("RewardsPopup");
		Idle();

		var seasons = AppModules.GetInstance<RankedSeasons>();
		Assert.Equal(2, seasons.currentSeason);
		Assert.True(seasons.seasonIsActive);
		Assert.True(seasons.hasReward);
		_game.server.answers["claimSeasonReward"] = JObject.Parse("{\"rewards\": [{\"item\": \"gems\", \"count\": 10}]}");
		seasons.ClaimSeasonReward();
		Sent("claimSeasonReward");
		WaitShown("FreeRewardsPopup");
		Assert.False(seasons.hasReward);
	}

	[Fact]
	public void J34_Storyline_ReleaseStageRewardSendsStageAndShowsRewards()
	{
		Login(new JObject { { "pack_1@currentLevel", 1 }, { "pack_1@currentStage", 0 } });
		var storyline = AppModules.GetInstance<Storyline>();
		var stage = storyline.GetStageEntry(DB.GetItem<StorylineStageInfo>("stage_1"));
		Assert.True(stage.levels[0].completed);
		Assert.True(stage.hasReward);

		_game.server.answers["releaseStorylineStageReward"] = JObject.Parse("{\"rewards\": [{\"item\": \"coins\", \"count\": 200}], \"profileData\": {\"pack_1@currentStage\": 1}}");
		storyline.ReleaseStageReward(stage.info);
		Assert.Equal("stage_1", (string)Sent("releaseStorylineStageReward")["item"]);
		WaitShown("FreeRewardsPopup");
		Assert.True(stage.rewarded);
		Assert.False(stage.hasReward);
	}

	[Fact]
	public void J35_GrindPoints_AttemptsRefillByTimeAndBuy()
	{
		// 3 of 3 attempts used 700 s ago, one refills every 600 s: one is back.
		Login(new JObject { { "grind_point_1@points", 4 }, { "grind_point_1@currentAttempts", 3 }, { "grind_point_1@lastUse", Time(-700) } });
		var grind = AppModules.GetInstance<GrindPoints>();
		var entry = grind.GetItemEntry(DB.GetItem<GrindPointInfo>("grind_point_1"));
		Assert.Equal(4, entry.currentPoints);
		Assert.Equal(2, entry.currentAttempts);
		Assert.Equal(1, entry.attemptsLeft);
		Assert.InRange(entry.secondsToNextAttempt, 490, 510);
		Assert.True(entry.attempts[0].ready);
		Assert.False(entry.attempts[1].ready);

		_game.server.answers["buyGrindPointAttempts"] = JObject.Parse("{\"profileData\": {\"grind_point_1@currentAttempts\": 0}}");
		grind.BuyAttempts(entry.info);
		Assert.Equal("grind_point_1", (string)Sent("buyGrindPointAttempts")["item"]);
		_game.RunUntil(() => entry.attemptsLeft == 3, 10, "attempts refilled");
		Assert.True(entry.canPlay);
	}

	[Fact]
	public void J36_BikeLevelPoints_StageRewardOpensNextStage()
	{
		Login(new JObject { { "bike_point_slot_1@currentLevel", 1 }, { "bike_point_slot_1@currentLevelPoints", 2 } });
		var points = AppModules.GetInstance<BikeLevelPoints>();
		var slot = points.GetSlotEntry(DB.GetItem<BikePointSlotInfo>("bike_point_slot_1"));
		Assert.True(slot.levels[0].completed);
		Assert.Equal(2, slot.levels[1].currentPoints);
		Assert.Same(slot.levels[1], slot.currentLevel);
		Assert.True(slot.stages[0].hasReward);
		Assert.True(slot.stages[1].canPlay);

		_game.server.answers["releaseBikePointStageReward"] = JObject.Parse("{\"rewards\": [{\"item\": \"coins\", \"count\": 100}], \"profileData\": {\"bike_point_slot_1@currentStage\": 1}}");
		points.ReleaseStageReward(slot.stages[0].info);
		Assert.Equal("bike_point_stage_1", (string)Sent("releaseBikePointStageReward")["item"]);
		WaitShown("FreeRewardsPopup");
		Assert.True(slot.stages[0].rewarded);
		Assert.Same(slot.stages[1], slot.currentStage);
	}

	[Fact]
	public void J37_RegularEvents_LeaderboardClaimAndUpdateWhenRewardsDue()
	{
		// e1 runs now; e2 is over and its rewards are due but not here yet.
		Login(JObject.Parse("{\"regularEvents\": ["
			+ "{\"id\": \"e1\", \"name\": \"event_1\", \"startedAt\": \"" + Time(-3600) + "\", \"finishedAt\": \"" + Time(3600) + "\", \"rewardsAt\": \"" + Time(7200) + "\", \"scene\": \"motocross\", \"points\": 120, \"milestones\": [{\"points\": 100}, {\"points\": 250}]},"
			+ "{\"id\": \"e2\", \"name\": \"event_2\", \"startedAt\": \"" + Time(-7200) + "\", \"finishedAt\": \"" + Time(-3600) + "\", \"rewardsAt\": \"" + Time(-60) + "\", \"scene\": \"motocross\", \"points\": 10, \"milestones\": []}]}"));
		var events = AppModules.GetInstance<RegularEvents>();
		RegularEventItem e1 = null;
		foreach (var item in ServerItems.GetItems<RegularEventItem>())
		{
			if (item.id == "e1")
			{
				e1 = item;
			}
		}
		IPlayableScoreEntry score = e1;
		Assert.True(((IPlayableBaseEntry)e1).canPlay);
		Assert.Equal(250, score.pointsToComplete);
		// The first update check comes after the 30 s cooldown.
		Sent("updateEvents", 40);

		_game.server.answers["loadEventLeaderboard"] = JObject.Parse("{\"players\": [{\"_id\": \"p1\", \"userName\": \"Ann\", \"score\": 300, \"index\": 0}]}");
		events.LoadLeaderboard(e1);
		Assert.Equal("event_1", (string)Sent("loadEventLeaderboard")["item"]);
		_game.RunUntil(() => !events.leaderboardLoading, 10, "leaderboard loaded");
		Assert.Equal("Ann", e1.leaderboardData.players[0].userName);

		_game.server.answers["claimEventReward"] = JObject.Parse("{\"rewards\": [{\"item\": \"gems\", \"count\": 3}]}");
		events.ClaimEventReward(e1);
		Assert.Equal("event_1", (string)Sent("claimEventReward")["item"]);
		WaitShown("FreeRewardsPopup");
	}

	[Fact]
	public void J38_Tutorial_ActionRunsOnceAndSyncsItsCount()
	{
		Login(new JObject());
		var tutorial = AppModules.GetInstance<Tutorial>();
		Assert.Same(DB.GetItem<TutorialLevelInfo>("tutorial_1"), tutorial.currentTutorialLevel);
		var entry = tutorial.GetActionEntry(DB.GetItem<TutorialActionInfo>("tutorial_action_1"));
		var hint = AppModules.GetInstance<AppActions>().GetAction(DB.GetItem<AppActionInfo>("tutorial_hint"));
		Assert.True(hint.canStart);

		hint.StartAction(false, null);
		var changes = (JArray)Sent("syncTutorialActions")["changes"];
		Assert.Equal("tutorial_action_1", (string)changes[0]["item"]);
		Assert.Equal(1, (int)changes[0]["count"]);
		_game.RunUntil(() => !entry.changed, 10, "count synced");
		_game.Run(1);
		Assert.Single(_game.server.Received("syncTutorialActions"));
		Assert.False(hint.canStart);
	}
}
