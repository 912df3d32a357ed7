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

	// J3: a hangar menu opens its frame and turns the camera to its point; a popup opens over it; back (the device's
	// back key) closes the popup first, then the frame, back to the start frame.
	[Fact]
	public void J3_MenuFramePopupAndBack()
	{
		_game.BootToMenu();
		var frames = GUIFrames.instance;
		var start = frames.GetCurrentFrameInfo();
		var cases = DB.GetItem<GUIFrameInfo>("Cases");
		var gems = DB.GetItem<GUIPopupInfo>("PurchaseGemsPopup");

		AppModules.GetInstance<GUIGame>().ShowMenu(cases);
		_game.RunUntil(() => frames.GetCurrentFrameInfo() == cases && !frames.InProcess(), 5, "the Cases frame shown");
		Assert.Same(cases, ((HangarMenuPoint)HangarMenu.instance.camera.currentPoint).frameInfo);

		GUIGame.ShowPurchases(DB.GetItem<GameCurrencyInfo>("gems"));
		_game.RunUntil(() => GUIPopups.instance.IsShowed(gems), 5, "the gems purchase popup shown");

		var back = Object.FindObjectOfType<GUIBackFrameButton>();
		back.Back();
		_game.RunUntil(() => GUIPopups.instance.IsHided(gems), 5, "the popup closed");
		Assert.Same(cases, frames.GetCurrentFrameInfo());

		back.Back();
		_game.RunUntil(() => frames.GetCurrentFrameInfo() == start && !frames.InProcess(), 5, "back at the start frame");
	}
}
