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
/// J26-J32, J40, J55: daily tasks, quests, clans, clan chat and quests, leaderboards, social
/// platforms and the online counter, on the booted game against the stand-in server.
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

	// Shows that frame with these args and returns its view of type T.
	T ShowFrame<T>(string frame, params object[] args) where T : Component
	{
		var frames = GUIFrames.instance;
		_game.RunUntil(() => !frames.InProcess(), 10, "frames idle");
		frames.Show(DB.GetItem<GUIFrameInfo>(frame), ShowOptions.None, args);
		_game.RunUntil(() => !frames.InProcess() && frames.GetCurrentFrameInfo().name == frame, 10, frame + " shown");
		return frames.GetCurrentFrame().GetComponentInChildren<T>();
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

	// Opens the frame as its main-menu entry does; the views of type T in it, in the order they are shown.
	T[] ShowMenu<T>(string frame) where T : Component
	{
		var frames = GUIFrames.instance;
		AppModules.GetInstance<GUIGame>().ShowMenu(DB.GetItem<GUIFrameInfo>(frame));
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
	void JoinClan(string name)
	{
		var search = AppModules.GetInstance<ClansSearcher>();
		search.clanName = name;
		search.FindClans();
		_game.RunUntil(() => search.hasSearchResult, 10, "the search result");
		var clans = AppModules.GetInstance<Clans>();
		clans.JoinClan(Assert.Single(search.searchResult));
		_game.RunUntil(() => clans.hasCurrentClan, 10, "the clan joined");
	}

	[Fact]
	public void J29_Clans_CreateSearchLeaveJoinKickAndView()
	{
		Login();
		var clans = ShowFrame<GUIViewClans>("Clans");
		var create = clans.GetComponentInChildren<GUIViewCreateClan>();
		var search = clans.GetComponentInChildren<GUIViewClanSearcher>();
		Assert.False(clans.hasClan);

		create.ResetClanData();
		create.clanName = "Mud";
		Assert.False(create.clanDataCorrect);
		create.clanName = "Clay Kings";
		Assert.True(create.clanDataCorrect);
		create.CreateClan();
		_game.RunUntil(() => clans.hasClan, 10, "the clan created");
		var created = Sent("createClan");
		Assert.Equal(new[] { "Clay Kings", "clan_logo_1", "US", "0" }, new[] { "clanName", "clanLogo", "clanCountry", "ratingRestriction" }.Select(k => (string)created[k]));
		Assert.Equal("Clay Kings", clans.currentClanData.name);

		search.clanName = "Dust";
		search.FindClans();
		_game.RunUntil(() => search.hasSearchResult, 10, "the search result");
		Assert.Equal("Dust", (string)Sent("findClan")["clanName"]);
		var found = Assert.Single(search.searchResult);
		Assert.Equal("c2", found.id);

		clans.LeaveClan();
		_game.RunUntil(() => !clans.hasClan, 10, "the clan left");

		clans.module.JoinClan(found);
		_game.RunUntil(() => clans.hasClan, 10, "the clan joined");
		Assert.Equal("c2", (string)Sent("joinClan")["clanId"]);
		Assert.Equal("Dust Devils", clans.currentClanData.name);

		clans.module.KickClanMember("m3");
		Assert.Equal("m3", (string)Sent("kickClanMember")["memberId"]);

		var profile = ShowFrame<GUIViewClanProfile>("ClanProfile", "c2");
		_game.RunUntil(() => profile.hasClanData, 10, "the clan profile");
		Assert.Equal(new[] { "c2" }, Sent("loadClanData")["ids"].Values<string>());
		Assert.True(profile.isCurrent);
		var members = profile.clanData.members;
		Assert.Equal(ClanMemberRoleCode.Owner, ((ClanMember)members[0]).role);
		// The local player among the members is the profile's own data.
		Assert.Same(LocalPlayerData.instance, members[1].userData);
	}

	[Fact]
	public void J30_ClanChat_HistoryPushedMessagesAndSend()
	{
		Login();
		JoinClan("Mud Riders");
		var chat = AppModules.GetInstance<ClanChat>();
		_game.RunUntil(() => chat.historyLoaded && chat.messages.Count == 1, 10, "the chat history");
		Assert.True(chat.IsMemberOnline(AppModules.GetInstance<ServerProfile>().serverId));
		Assert.False(chat.IsMemberOnline("m2"));
		Assert.Equal("hi", ((Vellatix.Dirt.ChatMessages.ChatUserMessage)chat.messages[0]).text);
		// A message's author comes from the user cache, loaded by id.
		var users = AppModules.GetInstance<UserDataCache>();
		Assert.Null(users.GetData("m2"));
		_game.RunUntil(() => users.GetData("m2", false) != null, 10, "the author loaded");
		Assert.Equal("Ann", users.GetData("m2").name);
		Assert.Equal(new[] { "m2" }, Sent("loadUsersData")["ids"].Values<string>());

		// A message sent shows once the server pushes it back.
		var view = ShowFrame<GUIViewClanChat>("Clans");
		view.messageText = "go";
		view.SendChatMessage();
		Assert.Equal("go", (string)Sent("sendChatMessage")["text"]);
		Assert.Equal(string.Empty, view.messageText);
		_game.RunUntil(() => chat.messages.Count == 2, 10, "the pushed message");
		Assert.Equal("go", ((Vellatix.Dirt.ChatMessages.ChatUserMessage)chat.messages[1]).text);

		_game.server.Push("serverChatMessage", new JObject { ["messageType"] = ClanChat.UserJoinedChatCode, ["userId"] = "m4", ["clanId"] = "c1", ["createdAt"] = Ago(0) });
		_game.RunUntil(() => chat.IsMemberOnline("m4"), 10, "the member online");
		Assert.Equal(2, chat.messages.Count);

		_game.server.Push("serverChatMessage", new JObject { ["messageType"] = ClanChat.UserJoinedClanCode, ["userId"] = "m5", ["clanId"] = "c1", ["createdAt"] = Ago(0), ["clanChanged"] = true });
		Sent("reloadClan");
		Assert.Equal(3, chat.messages.Count);
	}

	[Fact]
	public void J31_ClanQuests_FromClanDataAndClaimReward()
	{
		Login();
		JoinClan("Mud Riders");
		var view = ShowFrame<GUIViewClanQuests>("Clans");
		Assert.True(view.hasQuest);
		Assert.Equal(10, view.currentQuest.totalSteps);
		Assert.Equal(4, view.currentQuest.currentSteps);
		Assert.Equal("r1", view.currentQuestReward.id);

		_game.server.answers["claimClanQuestReward"] = new JObject { ["reward"] = CoinsReward };
		view.module.ClaimReward(view.currentQuestReward);
		_game.RunUntil(() => !view.hasQuestReward && RewardsPopupShown(), 10, "the reward claimed");
		Assert.Equal("r1", (string)Sent("claimClanQuestReward")["rewardId"]);
		Assert.True(view.hasQuest);
	}

	static JObject Rated(string id, string name, string ratingKey, int rating)
	{
		return new JObject { ["_id"] = id, ["ids"] = new JArray(id), ["userName"] = name, [ratingKey] = rating };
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
		_game.RunUntil(() => (levels = Views<GUIItemViewLevelLeaderboardInfo>()).Length == 2, 10, "the level boards");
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
		var countrySent = Assert.Single(_game.server.Received("getLevelPlayers"), d => d["countryCode"] != null);
		Assert.Equal("US", (string)countrySent["countryCode"]);
	}

	[Fact]
	public void J39_Achievements_EachReachedLevelIsClaimedFromItsPopup()
	{
		Login();
		var group = DB.GetItem<GameAchievementGroupInfo>("achievement_group_1").GetCompoment<GameAchievementGroupInfo, GameAchievementGroup>();
		var rides = (LocalGameCounter)group.counter;
		var popup = DB.GetItem<GUIPopupInfo>("AchievementUnlockedPopup");
		foreach (var (rideCount, achievement) in new[] { (1, "achievement_1_1"), (3, "achievement_1_2") })
		{
			// Rides raise the group's counter; the popup shows the group once it reaches the level.
			while (rides.count < rideCount)
			{
				rides.AddCount(1);
			}
			_game.RunUntil(() => GUIPopups.instance.IsShowed(popup), 10, "the popup for " + achievement);
			var view = GUIPopups.instance.GetComponent(popup).GetComponentInChildren<GUIViewAchievementUnlocked>();
			Assert.Same(group.info, view.groupInfo);
			Assert.True(group.hasReward);

			_game.server.answers["getAchievementReward"] = Profile((achievement + "@completed", true));
			view.ClaimReward();
			_game.RunUntil(() => !group.hasReward, 10, achievement + " claimed");
			Assert.Equal(achievement, (string)_game.server.Received("getAchievementReward").Last()["item"]);
			GUIPopups.instance.Hide(popup);
			_game.RunUntil(() => GUIPopups.instance.IsHided(popup), 10, "the popup closed");
		}
		Assert.True(group.fullyComleted);
	}

	[Fact]
	public void J40_Social_ConnectFromTheFriendsBoardLoginFailsLikeRewards()
	{
		Login();
		_game.RunUntil(() => GameSocial.instance.isInited && GameSocial.instance.friendsInited, 10, "the socials inited");
		Assert.Empty(GameSocial.instance.loggedSocials);
		// Nobody is signed in: the friends board can't be used and offers to connect.
		ShowMenu<GUIViewLeaderboardInfo>("Leaderboards");
		var friends = Assert.Single(Views<GUIViewLeaderboardInfo>(), b => b.name == "Friends");
		Assert.False(friends.canUse);
		var popups = GUIPopups.instance;
		var socials = DB.GetItem<GUIPopupInfo>("SocialsPopup");
		friends.transform.Find("Connect").gameObject.SendMessage("OnClick");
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

	[Fact]
	public void J55_OnlinePlayers_MainMenuPollsTheCount()
	{
		Login(("getOnlineUsers", new JObject { ["onlineUsersCount"] = 42 }));
		var activity = UnityEngine.Object.FindObjectOfType<GameServerActivity>();
		_game.RunUntil(() => activity.onlineUsersCount == 42, 10, "the count polled");
		Assert.NotEmpty(_game.server.Received("getOnlineUsers"));
	}
}
