using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

[Collection("Game")]
public class J03NavigationTests
{
	private readonly GameFixture _game;

	public J03NavigationTests(GameFixture game)
	{
		_game = game;
	}

	// J3: a hangar menu opens its frame and turns the camera to its point; a popup opens over it; the frame's back
	// button closes the popup first, then the frame, back to the start frame.
	[Fact]
	public void J3_MenuFramePopupAndBack()
	{
		_game.BootToMenu();
		var frames = GUIFrames.instance;
		var start = frames.GetCurrentFrameInfo();
		var market = DB.GetItem<GUIFrameInfo>("Market");
		var gems = DB.GetItem<GUIPopupInfo>("PurchaseGemsPopup");

		AppModules.GetInstance<GUIGame>().ShowMenu(market);
		_game.RunUntil(() => frames.GetCurrentFrameInfo() == market && !frames.InProcess(), 5, "the Market frame shown");
		Assert.Same(market, ((HangarMenuPoint)HangarMenu.instance.camera.currentPoint).frameInfo);

		GUIGame.ShowPurchases(DB.GetItem<GameCurrencyInfo>("gems"));
		_game.RunUntil(() => GUIPopups.instance.IsShowed(gems), 5, "the gems purchase popup shown");

		var back = frames.GetCurrentFrame().GetComponentInChildren<GUIBackFrameButton>();
		back.Back();
		_game.RunUntil(() => GUIPopups.instance.IsHided(gems), 5, "the popup closed");
		Assert.Same(market, frames.GetCurrentFrameInfo());

		back.Back();
		_game.RunUntil(() => frames.GetCurrentFrameInfo() == start && !frames.InProcess(), 5, "back at the start frame");
	}
}
