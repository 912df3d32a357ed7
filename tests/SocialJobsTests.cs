using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Vellatix.Social;
using Xunit;
using static GameFixture;

/// <summary>
/// J26-J32, J39, J40, J55: daily tasks, quests, clans, clan chat and quests, leaderboards, achievements,
/// social platforms and the online counter, on the booted game against the stand-in server, through
/// the views of the screens the user opens.
/// </summary>
[Collection("Game")]
public class SocialJobsTests
{
	readonly GameFixture _game;

	public SocialJobsTests(GameFixture game)
	{
		_game = game;
	}

	// Boots with these answers set (keys merged into the answer to a command) to the main menu.
	void Login(params (string command, JObject answer)[] answers)
	{
		_game.Boot();
		foreach (var (command, answer) in answers)
		{
			_game.server.answers[command] = answer;
		}
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo()?.name == "MainMenu" && !GUIFrames.instance.InProcess(), 60, "at the main menu");
	}

	JObject Sent(string command)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, 10, command + " sent");
		return Assert.Single(_game.server.Received(command));
	}

	static string Ago(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(-seconds).ToString("o");
	}

	static readonly JObject CoinsReward = JObject.Parse("{\"rewardItems\": [{\"rewardItemType\": \"Currency\", \"item\": \"coins\", \"count\": 100}]}");

	bool RewardsPopupShown()
	{
		return GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>("RewardItemsPopup"));
	}

	// Taps the frame's main-menu entry; the views of type T in the frame, in the order they are shown.
	T[] ShowMenu<T>(string frame) where T : Component
	{
		var frames = GUIFrames.instance;
		var entries = frames.GetCurrentFrame().transform.Find("MenuList").GetComponentsInChildren<GUIItemViewFrameMenuElement>();
		Assert.Single(entries, e => e.frameInfo.name == frame).GetComponent<GUIItemViewLockable>().G_Use();
		_game.RunUntil(() => !frames.InProcess() && frames.GetCurrentFrameInfo().name == frame, 10, frame + " shown");
		return Views<T>();
	}

	static T[] Views<T>() where T : Component
	{
		return GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<T>();
	}

	[Fact]
	public void J26_DailyTasks_TheCompletedTaskIsClaimedFromItsView()
	{
		Login(("login", Profile(("dailyTasksTime", Ago(60)), ("rides_today@count", 3))));
		var tasks = ShowMenu<GUIItemViewDailyTaskInfo>("Quests");
		// The claimable task is listed first, with its notice.
		Assert.Equal(new[] { "daily_task_1", "daily_task_2" }, tasks.Select(t => t.taskInfo.name));
		Assert.True(tasks[0].hasReward);
		Assert.False(tasks[1].completed);
		var notices = Views<GUIItemViewTargetNotice>();
		Assert.Equal(new[] { true, false }, notices.Select(n => n.hasNotices));

		_game.server.answers["claimDailyTask"] = Profile(("daily_task_1@rewarded", true));
		tasks[0].ClaimReward();
		Assert.Equal("daily_task_1", (string)Sent("claimDailyTask")["item"]);
		// A claimed task goes after the open ones (the list's views show the tasks in the new order), with no notice.
		_game.RunUntil(() => tasks[1].taskInfo.name == "daily_task_1", 10, "the claimed task listed last");
		Assert.True(tasks[1].rewarded);
		Assert.False(tasks[1].hasReward);
		Assert.Equal(new[] { false, false }, notices.Select(n => n.hasNotices));
	}

	[Fact]
	public void J26_DailyTasks_ARaceCountsOnTheRideTask()
	{
		var rides = new RideTests(_game);
		rides.Login(("login", Profile(("dailyTasksTime", Ago(60)), ("rides_today@count", 1))));
		rides.Finish(rides.Play());
		rides.ExitToMenu();
		var task = Assert.Single(ShowMenu<GUIItemViewDailyTaskInfo>("Quests"), t => t.taskInfo.name == "daily_task_1");
		Assert.Equal(2, task.currentValue);
		Assert.False(task.completed);
	}

	[Fact]
	public void J27_MainQuest_EachClaimShowsTheRewardAndTheNextQuest()
	{
		Login(("login", Profile(("currentMainQuestIndex", 0))));
		var quest = Assert.Single(ShowMenu<GUIItemViewMainQuestInfo>("Quests"));
		Assert.Equal("main_quest_1", quest.info.name);
		Assert.True(quest.completed);

		var answer = Profile(("currentMainQuestIndex", 1));
		answer["reward"] = CoinsReward;
		_game.server.answers["claimMainQuest"] = answer;
		quest.ClaimReward();
		_game.RunUntil(() => quest.info?.name == "main_quest_2" && RewardsPopupShown(), 10, "the reward and the next quest shown");
		Assert.Equal("main_quest_1", (string)Sent("claimMainQuest")["item"]);

		answer["profileData"]["currentMainQuestIndex"] = 2;
		quest.ClaimReward();
		var view = Assert.Single(Views<GUIViewMainQuest>());
		_game.RunUntil(() => view.allQuestCompleted, 10, "every quest done");
		Assert.Null(quest.info);
		Assert.Equal("main_quest_2", (string)_game.server.Received("claimMainQuest")[1]["item"]);
	}

	[Fact]
	public void J28_Quests_TheCompletedQuestIsClaimedAndTheNextOneAwaited()
	{
		var done = new JObject { ["id"] = "q1", ["questType"] = "quest_distance", ["totalSteps"] = 5, ["currentSteps"] = 5, ["startedAt"] = Ago(60), ["reward"] = "main_quest_case" };
		var next = new JObject { ["id"] = "q2", ["questType"] = "quest_distance", ["totalSteps"] = 10, ["startedAt"] = Ago(-600), ["reward"] = "main_quest_case", ["canSkip"] = true };
		Login(("login", Profile(("quests", new JArray(done, next)), ("tutorialQuestIndex", 1))));
		var quests = ShowMenu<GUIItemViewQuestData>("Quests");
		Assert.Equal(new[] { "q1", "q2" }, quests.Select(q => q.questData.id));
		Assert.True(quests[0].completed && quests[0].started);
		Assert.Equal(100, quests[0].progressPercent);
		Assert.False(quests[1].started);
		Assert.True(quests[1].canSkip);
		var view = Assert.Single(Views<GUIViewQuests>());
		Assert.Same(quests[1].questData, view.nextQuest);
		Assert.InRange(view.secondsBeforeNextQuest, 590, 600);
		// Only the tutorial group before the profile's tutorial index is done.
		Assert.True(((ICompletable)DB.GetItem<QuestGroupInfo>("quest_group_tutorial")).GetEntry().completed);
		Assert.False(((ICompletable)DB.GetItem<QuestGroupInfo>("quest_group_daily")).GetEntry().completed);

		var answer = Profile(("quests", new JArray(next)));
		answer["reward"] = CoinsReward;
		_game.server.answers["claimQuestReward"] = answer;
		quests[0].ClaimReward();
		Assert.Equal("q1", (string)Sent("claimQuestReward")["questId"]);
		_game.RunUntil(() => Views<GUIItemViewQuestData>().Length == 1 && RewardsPopupShown(), 10, "the quest claimed");
		Assert.True(view.waitForNextQuest);
	}

	// Finds the stand-in server's clan of that name (its server.json) and joins it.
	// Finds clans by that text from the Clans frame's search; the rows of the result.
	GUIItemViewIClanData[] FindClans(string text)
	{
		var search = Assert.Single(Views<GUIViewClanSearcher>());
		search.clanName = text;
		search.FindClans();
		_game.RunUntil(() => search.hasSearchResult && !search.searching, 10, "the search result");
		return search.GetComponentsInChildren<GUIItemViewIClanData>();
	}

	// Opens the Clans frame and joins that clan from its row in the search result.
	GUIViewClans JoinClan(string name)
	{
		var clans = Assert.Single(ShowMenu<GUIViewClans>("Clans"));
		Assert.Single(FindClans(name), c => c.clanName == name).JoinClan();
		_game.RunUntil(() => clans.hasClan, 10, "the clan joined");
		return clans;
	}

	// The rows of the player's own clan in the Clans frame.
	static GUIItemViewIClanData OwnClanRow(GUIViewClans clans)
	{
		return clans.transform.Find("Current").GetComponentInChildren<GUIItemViewIClanData>();
	}

	[Fact]
	public void J29_Clans_CreateSearchJoinViewKickLeave()
	{
		Login();
		var clans = Assert.Single(ShowMenu<GUIViewClans>("Clans"));
		var create = Assert.Single(Views<GUIViewCreateClan>());
		Assert.False(clans.hasClan);
		_game.Run(0.1f);
		Assert.Null(OwnClanRow(clans));

		// A new clan needs a name of 4 to 24 letters.
		create.ResetClanData();
		Assert.Equal("US", create.clanCountry.name);
		Assert.False(create.clanDataCorrect);
		create.clanName = "Mud";
		Assert.False(create.clanDataCorrect);
		create.clanName = "Clay Kings";
		Assert.True(create.clanDataCorrect);
		create.CreateClan();
		_game.RunUntil(() => clans.hasClan, 10, "the clan created");
		var created = Sent("createClan");
		Assert.Equal(new[] { "Clay Kings", "clan_logo_1", "US", "0" }, new[] { "clanName", "clanLogo", "clanCountry", "ratingRestriction" }.Select(k => (string)created[k]));
		_game.RunUntil(() => OwnClanRow(clans)?.clanName == "Clay Kings", 10, "the own clan's row");
		Assert.True(OwnClanRow(clans).isCurrentClan);

		// Both seeded clans have a d in their name; the player joins the second from its row.
		var found = FindClans("d");
		Assert.Equal(new[] { "Mud Riders", "Dust Devils" }, found.Select(c => c.clanName));
		Assert.False(found[1].isCurrentClan);
		found[1].JoinClan();
		_game.RunUntil(() => OwnClanRow(clans)?.clanName == "Dust Devils", 10, "the clan joined");
		Assert.Equal("c2", (string)Sent("joinClan")["clanId"]);
		Assert.True(found[1].isCurrentClan);

		// Its profile, from the row: the owner and the player as members; the owner is kicked from his row.
		OwnClanRow(clans).transform.parent.Find("Profile").gameObject.SendMessage("OnClick");
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "ClanProfile" && !GUIFrames.instance.InProcess(), 10, "the clan profile");
		var profile = Assert.Single(Views<GUIViewClanProfile>());
		_game.RunUntil(() => Views<GUIItemViewIClanMember>().Length == 2, 10, "the members listed");
		Assert.True(profile.isCurrent);
		Assert.Equal("Dust Devils", Assert.Single(Views<GUIItemViewIClanDataDetails>()).clanName);
		var members = Views<GUIItemViewIClanMember>();
		Assert.Equal(new[] { "Ben", "Player" }, members.Select(m => m.userData.name));
		Assert.Equal(new[] { ClanMemberRoleCode.Owner, ClanMemberRoleCode.Member }, members.Select(m => m.role));
		Assert.True(members[1].isLocalPlayer);
		// The local player among the members is the profile's own data.
		Assert.Same(LocalPlayerData.instance, members[1].userData);
		members[0].KickMember();
		Assert.Equal("m3", (string)Sent("kickClanMember")["memberId"]);

		UnityEngine.Object.FindObjectOfType<GUIBackFrameButton>().Back();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "Clans" && !GUIFrames.instance.InProcess(), 10, "back at the clans");
		clans = Assert.Single(Views<GUIViewClans>());
		clans.LeaveClan();
		_game.RunUntil(() => !clans.hasClan, 10, "the clan left");
		Assert.Single(_game.server.Received("leaveClan"));
		// No view read a clan before it was there (the profile's clan loads after the frame shows).
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Exception"));
	}

	[Fact]
	public void J30_ClanChat_HistorySendAndOnlineMembers()
	{
		Login();
		JoinClan("Mud Riders");
		var chat = Assert.Single(Views<GUIViewClanChat>());
		Func<GUIItemViewClanChatUserMessageData[]> rows = () => chat.GetComponentsInChildren<GUIItemViewClanChatUserMessageData>();
		_game.RunUntil(() => chat.historyLoaded && rows().Length == 1, 10, "the chat history");
		// A message's author comes from the user cache, loaded by id.
		_game.RunUntil(() => rows()[0].hasUserData, 10, "the author loaded");
		Assert.Equal(("hi", "Ann", false), (rows()[0].text, rows()[0].userData.name, rows()[0].isLocalPlayerMessage));
		Assert.Equal(new[] { "m2" }, Sent("loadUsersData")["ids"].Values<string>());
		Assert.Equal(1, chat.onlineMemberCount);

		// An empty message is not sent.
		chat.messageText = "";
		chat.SendChatMessage();
		// A message sent shows once the server pushes it back.
		chat.messageText = "go";
		chat.SendChatMessage();
		Assert.Equal("go", (string)Sent("sendChatMessage")["text"]);
		Assert.Equal(string.Empty, chat.messageText);
		_game.RunUntil(() => rows().Length == 2, 10, "the message shown");
		Assert.Equal(("go", true), (rows()[1].text, rows()[1].isLocalPlayerMessage));

		// Another member comes into the chat: no row, one more online.
		_game.server.Push("serverChatMessage", new JObject { ["messageType"] = ClanChat.UserJoinedChatCode, ["userId"] = "m2", ["clanId"] = "c1", ["createdAt"] = Ago(0) });
		_game.RunUntil(() => chat.onlineMemberCount == 2, 10, "the member online");
		Assert.Equal(2, rows().Length);
	}

	[Fact]
	public void J31_ClanQuests_TheFinishedQuestsRewardIsClaimedFromItsRow()
	{
		Login();
		JoinClan("Mud Riders");
		var quest = Assert.Single(Views<GUIItemViewClanQuestData>());
		Assert.Equal((10, 4, 40, 10), (quest.totalSteps, quest.currentSteps, quest.progressPercent, quest.rewardExperience));
		Assert.True(quest.started && !quest.finished);
		var reward = Assert.Single(Views<GUIItemViewClanQuestRewardData>());
		Assert.Equal("r1", reward.rewardData.id);

		_game.server.answers["claimClanQuestReward"] = new JObject { ["reward"] = CoinsReward };
		reward.ClaimReward();
		Assert.Equal("r1", (string)Sent("claimClanQuestReward")["rewardId"]);
		_game.RunUntil(() => Views<GUIItemViewClanQuestRewardData>().Length == 0 && RewardsPopupShown(), 10, "the reward claimed");
		Assert.Single(Views<GUIItemViewClanQuestData>());
	}

	static JObject Rated(string id, string name, string ratingKey, int rating)
	{
		return new JObject { ["_id"] = id, ["ids"] = new JArray(id), ["userName"] = name, [ratingKey] = rating };
	}

	// The boards the Leaderboards frame's level list shows under ranked_1.
	static GUIItemViewLevelLeaderboardInfo[] Ranked1Boards()
	{
		var level = Views<GUIItemViewRankedLevelInfo>().FirstOrDefault(v => v.levelInfo.name == "ranked_1");
		return level == null ? new GUIItemViewLevelLeaderboardInfo[0] : level.transform.parent.GetComponentsInChildren<GUIItemViewLevelLeaderboardInfo>();
	}

	[Fact]
	public void J32_Leaderboards_EachBoardListsItsPlayersInOrder()
	{
		Login();
		var me = AppModules.GetInstance<ServerProfile>().serverId;
		var answers = _game.server.answers;
		answers["getTopPlayers"] = new JObject { ["players"] = new JArray(Rated("p2", "Ann", "globalRating", 500), Rated(me, "Player", "globalRating", 700)) };
		answers["getNearPlayers"] = new JObject { ["players"] = new JArray(Rated("p3", "Bob", "globalRating", 300)) };
		answers["getGlobalPlayers"] = new JObject { ["players"] = new JArray(new JObject { ["_id"] = "p4", ["userName"] = "Cid", ["score"] = 900, ["index"] = 0 }) };
		answers["getLevelPlayers"] = new JObject { ["players"] = new JArray(Rated("p5", "Dee", "ranked_1@rating", 1500), Rated("p6", "Eve", "ranked_1@rating", 1400)) };
		answers["getLevelPlayerIndex"] = new JObject { ["index"] = 40 };
		ShowMenu<GUIViewLeaderboardInfo>("Leaderboards");
		var boards = Views<GUIViewLeaderboardBase>().Where(b => b.canUse).ToArray();
		GUIItemViewLevelLeaderboardInfo[] levels = null;
		_game.RunUntil(() => (levels = Ranked1Boards()).Length == 2, 10, "the level boards");
		_game.RunUntil(() => boards.All(b => b.hasPlayers) && levels.All(l => l.hasPlayers), 10, "the boards loaded");
		// Rows of a board, as its list shows them: place, name, local or not.
		Func<Component, string[]> rows = b => b.GetComponentsInChildren<GUIItemViewGameLeaderboardPlayer>().Select(p => p.playerIndex + " " + p.playerName + (p.isLocalPlayer ? " (me)" : "")).ToArray();

		Assert.Equal(new[] { "Top", "Near", "Global" }, boards.Select(b => b.name));
		Assert.Equal(new[] { "1 Player (me)", "2 Ann" }, rows(boards[0]));
		// Near me: the players of the local player's rank band, the local player added where the server left them out.
		var near = Sent("getNearPlayers");
		Assert.Equal(new[] { 0, 1000 }, new[] { (int)near["minRating"], (int)near["maxRating"] });
		Assert.Equal(new[] { "1 Bob", "2 Player (me)" }, rows(boards[1]));
		Assert.False((bool)Sent("getGlobalPlayers")["useCountry"]);
		Assert.Equal(new[] { "1 Cid" }, rows(boards[2]));
		// Nobody is signed in to the friends' platform: that board loads nothing.
		Assert.Empty(_game.server.Received("getFriendsPlayers"));

		// The ranked level's boards: the country window around the local player's place, and the world top.
		Assert.Equal(new[] { "level_country", "level_world" }, levels.Select(l => l.leaderboardType.name));
		Assert.All(levels, l => Assert.Equal("ranked_1", l.levelInfo.name));
		Assert.Equal(new[] { "39 Dee", "40 Eve", "41 Player (me)" }, rows(levels[0].transform.parent));
		Assert.True(levels[0].leaderboardEnabled);
		Assert.Equal(41, levels[0].myPosition);
		Assert.Equal(new[] { "1 Dee", "2 Eve", "41 Player (me)" }, rows(levels[1].transform.parent));
		var countrySent = Assert.Single(_game.server.Received("getLevelPlayers"), d => d["countryCode"] != null && (string)d["item"] == "ranked_1");
		Assert.Equal("US", (string)countrySent["countryCode"]);
	}

	[Fact]
	public void J39_Achievements_TheOneRideLevelReachedByARaceIsClaimedFromItsPopup()
	{
		var rides = new RideTests(_game);
		rides.Login();
		var group = DB.GetItem<GameAchievementGroupInfo>("achievement_group_1").GetCompoment<GameAchievementGroupInfo, GameAchievementGroup>();
		var popup = DB.GetItem<GUIPopupInfo>("AchievementUnlockedPopup");
		// The race raises the group's counter (rides_today); the popup shows the group once it reaches the level.
		rides.Finish(rides.Play());
		var view = _game.WaitPopup("AchievementUnlockedPopup").GetComponentInChildren<GUIViewAchievementUnlocked>();
		Assert.Same(group.info, view.groupInfo);
		Assert.Equal("achievement_1_1", group.currentAchievement.name);
		Assert.True(group.hasReward);

		_game.server.answers["getAchievementReward"] = Profile(("achievement_1_1@completed", true));
		view.ClaimReward();
		_game.RunUntil(() => !group.hasReward, 10, "achievement_1_1 claimed");
		Assert.Equal("achievement_1_1", (string)Sent("getAchievementReward")["item"]);
		// The next level wants three rides.
		Assert.Equal("achievement_1_2", group.currentAchievement.name);
		view.GetComponentInParent<GUIPopup>().transform.Find("Close").GetComponent<GUIButtonClosePopup>().Close();
		_game.RunUntil(() => GUIPopups.instance.IsHided(popup), 10, "the popup closed");
	}

	[Fact]
	public void J40_Social_FromTheMenusSocialsTabLoginFailsLikeRewards()
	{
		Login();
		_game.RunUntil(() => GameSocial.instance.isInited && GameSocial.instance.friendsInited, 10, "the socials inited");
		Assert.Empty(GameSocial.instance.loggedSocials);
		var popups = GUIPopups.instance;
		var socials = DB.GetItem<GUIPopupInfo>("SocialsPopup");
		GUIFrames.instance.GetCurrentFrame().GetComponentInChildren<GUIPopupMenuButton>().G_Show();
		_game.RunUntil(() => popups.IsShowed(socials), 10, "the socials popup");
		var elements = popups.GetComponent(socials).GetComponentsInChildren<GUIItemViewSocialMenuElement>();
		Assert.Equal(new[] { "facebook_like", "facebook_login", "google_play_games_achievements", "google_play_games_login" }, elements.Select(e => e.info.name));
		Assert.Equal(new[] { true, true, false, true }, elements.Select(e => e.hasReward));

		var loading = DB.GetItem<GUIPopupInfo>("SocialLoadingPopup");
		var loadingShown = false;
		Action<GUIPopupInfo> onShow = i => loadingShown |= i == loading;
		GUIPopups.beforeShow += onShow;
		try
		{
			elements[3].InvokeMenuElement();
			_game.RunUntil(() => loadingShown && popups.IsHided(loading), 10, "the login over");
		}
		finally
		{
			GUIPopups.beforeShow -= onShow;
		}
		// The login failed: no reward asked for.
		Assert.False(SocialPlatforms.GetSocial(elements[3].platformInfo).isLoggedIn);
		Assert.Empty(_game.server.Received("getActionRewards"));

		elements[0].InvokeMenuElement();
		Assert.Equal("social_like_reward", (string)Sent("getActionRewards")["item"]);
		_game.RunUntil(() => popups.IsHided(loading), 10, "the like over");

		// Achievements: with nobody signed in the platform's progress is never loaded, and showing them does nothing.
		var problems = _game.problems.Count;
		elements[2].InvokeMenuElement();
		Assert.False(SocialPlatforms.GetSocialComponent<SocialAchievementable>(elements[2].platformInfo).isInitialized);
		Assert.Equal(problems, _game.problems.Count);
	}

	// A day's tasks: once the period is over, counts read 0 and claims are forgotten until the server starts the next.
	[Fact]
	public void DailyTasks_AfterThePeriodCountsAndClaimsAreOff()
	{
		Login(("login", Profile(("dailyTasksTime", Ago(25 * 3600)), ("rides_today@count", 3), ("daily_task_1@rewarded", true))));
		var tasks = ShowMenu<GUIItemViewDailyTaskInfo>("Quests");
		Assert.Equal(new[] { "daily_task_2", "daily_task_1" }, tasks.Select(t => t.taskInfo.name));
		Assert.All(tasks, t => Assert.Equal((0, false, false), (t.currentValue, t.completed, t.rewarded)));
		Assert.All(Views<GUIItemViewTargetNotice>(), n => Assert.False(n.hasNotices));
	}

	// The server has no place for the local player on the level's boards: the world top lists the others only,
	// and the country board, shown only to a placed player, is off.
	[Fact]
	public void LevelLeaderboards_AnUnplacedPlayerIsLeftOut()
	{
		Login(("getLevelPlayers", new JObject { ["players"] = new JArray(Rated("p5", "Dee", "ranked_1@rating", 1500)) }));
		ShowMenu<GUIViewLeaderboards>("Leaderboards");
		GUIItemViewLevelLeaderboardInfo[] levels = null;
		_game.RunUntil(() => (levels = Ranked1Boards()).Length == 2 && levels.All(l => l.hasPlayers), 10, "the level boards");
		Assert.Equal(2, _game.server.Received("getLevelPlayerIndex").Count(d => (string)d["item"] == "ranked_1"));
		Assert.All(levels, l => Assert.False(l.hasPosition || l.hasMe));
		Assert.False(levels[0].leaderboardEnabled);
		Assert.True(levels[1].leaderboardEnabled);
		Assert.Equal(new[] { "Dee" }, levels[1].transform.parent.GetComponentsInChildren<GUIItemViewGameLeaderboardPlayer>().Select(p => p.playerName));
	}

	// A join the server refuses leaves the player where he was; a message over the length limit is not sent.
	[Fact]
	public void Clans_ARefusedJoinChangesNothingAnOverlongMessageIsNotSent()
	{
		Login();
		var clans = JoinClan("Mud Riders");
		_game.server.answers["joinClan"] = new JObject { ["result"] = false };
		Assert.Single(FindClans("Dust Devils")).JoinClan();
		_game.RunUntil(() => _game.server.Received("joinClan").Length == 2, 10, "the second join sent");
		_game.Run(0.5f);
		Assert.Equal("Mud Riders", OwnClanRow(clans).clanName);
		Assert.Single(_game.server.Received("loadChatHistory"));

		var chat = Assert.Single(Views<GUIViewClanChat>());
		chat.messageText = new string('a', AppModules.GetInstance<ClanChat>().maxMessageLength + 1);
		chat.SendChatMessage();
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("sendChatMessage"));
	}

	[Fact]
	public void J55_OnlinePlayers_MainMenuShowsThePlayersConnected()
	{
		Login();
		// The stand-in counts the one player connected.
		var count = GUIFrames.instance.GetCurrentFrame().transform.Find("OnlinePlayers/Count").GetComponent<UILabel>();
		_game.RunUntil(() => count.text == "Online: 1", 10, "the count shown");
		Assert.NotEmpty(_game.server.Received("getOnlineUsers"));
	}
}
