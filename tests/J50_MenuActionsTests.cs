using Enumerable = System.Linq.Enumerable;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Server;
using Xunit;

/// <summary>
/// J50 and the action trees the hangar starts (level-up, server gifts, unlocks, daily bonus, bundles): after login and
/// after a ride, with no direct call.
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
		// A player past the tutorial (else the ride's exit goes on to its next level).
		_game.Boot();
		_game.server.answers["login"] = JObject.Parse("{profileData: {'tutorial_1@isCompleted': true}}");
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
}
