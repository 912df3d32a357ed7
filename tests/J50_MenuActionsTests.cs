using Enumerable = System.Linq.Enumerable;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

/// <summary>
/// J50 and the action trees the hangar starts (level-up, server gifts, unlocks, daily bonus, bundles): after login and
/// after a ride, with no direct call; for a new player, the tutorial ride instead (J38).
/// </summary>
[Collection("Game")]
public class J50_MenuActionsTests
{
	readonly GameFixture _game;

	public J50_MenuActionsTests(GameFixture game)
	{
		_game = game;
	}

	static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	void WaitFrame(string frame)
	{
		_game.RunUntil(() => !GUIFrames.instance.InProcess() && GUIFrames.instance.GetCurrentFrameInfo().name == frame, 10, frame + " shown");
	}

	GUIItemViewLockable MarketEntry()
	{
		var entries = GUIFrames.instance.GetCurrentFrame().transform.Find("MenuList").GetComponentsInChildren<GUIItemViewFrameMenuElement>();
		return Enumerable.Single(entries, e => e.frameInfo.name == "Market").GetComponent<GUIItemViewLockable>();
	}

	// J50 with the trees: at login (once the terms are accepted) the server gifts are asked for and the daily bonus
	// shown; the market's entry shows its level lock instead of the market; a ride that raises the level ends back in
	// the hangar, where the trees run again and announce the market, whose announcement leads there.
	[Fact]
	public void J50_LockedMenuShowsItsLockAndIsAnnouncedByTheTreesAfterTheRide()
	{
		_game.Boot();
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo()?.name == "MainMenu" && !GUIFrames.instance.InProcess(), 60, "at the main menu");
		_game.server.answers["storylineFinishRide"] = JObject.Parse("{profileData: {'level@count': 2, 'exp@count': 150}}");
		Assert.Empty(_game.server.Received("loadServerRewards"));
		_game.WaitPopup("TermsOfUsePopup").GetComponent<GUIViewTermsOfUse>().AcceptTerms();
		_game.RunUntil(() => _game.server.Received("loadServerRewards").Length == 1, 10, "the server gifts asked for");
		_game.WaitPopup("DailyBonusPopup");
		Find<GUIBackFrameButton>().Back();
		_game.RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("DailyBonusPopup")), 5, "the daily bonus closed");

		var market = MarketEntry();
		Assert.True(market.locked);
		market.G_Use();
		var lockView = _game.WaitPopup("CommonLockItemsPopup").GetComponentInChildren<GUIItemViewItemLockData>();
		Assert.Equal("Level 2", lockView.title);
		Assert.Equal(1, lockView.currentCount);
		Assert.Equal(2, lockView.targetCount);
		Assert.False(lockView.done);
		_game.Run(0.5f);
		Assert.Equal("MainMenu", GUIFrames.instance.GetCurrentFrameInfo().name);
		Find<GUIButtonClosePopup>().Close();
		_game.RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("CommonLockItemsPopup")), 5, "the lock closed");

		// A ride: storyline_1 from the map to the finish, and out by the results' exit.
		var rides = new RideTests(_game);
		rides.Finish(rides.Play());
		Assert.False(market.locked);
		rides.ExitToMenu();

		_game.RunUntil(() => _game.server.Received("loadServerRewards").Length == 2, 10, "the server gifts asked for again");
		var unlock = _game.WaitPopup("MenuUnlockPopup").GetComponentInChildren<GUIItemViewFrameMenuElement>();
		Assert.Equal("market_menu", unlock.elementInfo.name);
		unlock.Show();
		WaitFrame("Market");
	}

	// Frames until the menu's tree, in the hangar, has asked for the server gifts more than that many times.
	void WaitHangarTree(int asked)
	{
		_game.RunUntil(() => _game.server.Received("loadServerRewards").Length > asked && Scenes.instance.currentScene.name == "Hangar", 30, "the menu's tree past the tutorial step");
	}

	// J38: a new player's first start, the terms accepted, goes into the tutorial race; once it is finished, its exit
	// and the next start lead to the hangar's menu, not into the tutorial again.
	[Fact]
	public void J38_FirstStartRidesTheTutorialOnceAndNotAgain()
	{
		_game.BootToMenu(newPlayer: true);
		_game.WaitPopup("TermsOfUsePopup").GetComponent<GUIViewTermsOfUse>().AcceptTerms();
		_game.RunUntil(() => Ride.instance != null && Ride.instance.isRideStarted && Ride.instance.timeBeforeStart <= 0, 200, "the tutorial race started");
		Assert.Equal("tutorial_1", (string)Assert.Single(_game.server.Received("tutorialStartRide"))["item"]);
		var ride = (BaseRideNetwork)Ride.instance;
		Assert.Equal("tutorial_1", ride.levelEntry.info.name);

		var rides = new RideTests(_game);
		rides.Finish(ride);
		// The menu's own steps (gifts, bonus, popups) wait for the hangar.
		Assert.Empty(_game.server.Received("loadServerRewards"));
		rides.ExitToMenu();
		WaitHangarTree(0);
		Assert.Equal("MainMenu", GUIFrames.instance.GetCurrentFrameInfo().name);

		// The next start on this device.
		EngineHost.Quit();
		_game.BootToMenu(keepData: true, keepServer: true);
		WaitHangarTree(1);
		Assert.Single(_game.server.Received("tutorialStartRide"));
		Assert.DoesNotContain(_game.problems, p => p.StartsWith("Error") || p.StartsWith("Exception"));
	}
}
