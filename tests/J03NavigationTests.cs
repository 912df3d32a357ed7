using Enumerable = System.Linq.Enumerable;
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

	// The main menu's entry of a frame (its lockable view's button).
	static GUIItemViewLockable Entry(Transform list, string frame)
	{
		return Enumerable.Single(list.GetComponentsInChildren<GUIItemViewFrameMenuElement>(), e => e.frameInfo.name == frame)
			.GetComponent<GUIItemViewLockable>();
	}

	void WaitFrame(GUIFrameInfo frame)
	{
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo() == frame && !GUIFrames.instance.InProcess(), 5, frame.name + " shown");
	}

	// J3: every frame of the data opens from its main-menu entry, and back (the device's back key) returns to the start
	// frame; the map (of a scene) from the menu's map button, the clan profile (a clan's) from the clans; the race's
	// own frames only in a race.
	[Fact]
	public void J3_EveryFrameOpensFromItsMainMenuEntry()
	{
		_game.BootToMenu();
		var frames = GUIFrames.instance;
		var start = frames.GetCurrentFrameInfo();
		var menu = frames.GetCurrentFrame().gameObject;
		var back = Object.FindObjectOfType<GUIBackFrameButton>();
		var expected = Enumerable.OrderBy(Enumerable.Select(Enumerable.Where(DB.GetItems<GUIFrameInfo>(), f => f != start && f.name != "ClanProfile" && f.name != "Map" && f.name != "RideFrame" && f.name != "RideFinish"), f => f.name), n => n);
		var entries = menu.transform.Find("MenuList").GetComponentsInChildren<GUIItemViewFrameMenuElement>();
		Assert.Equal(expected, Enumerable.OrderBy(Enumerable.Select(entries, e => e.frameInfo.name), n => n));

		// Only the market waits for a level.
		Assert.Equal("Market", Enumerable.Single(entries, e => e.GetComponent<GUIItemViewLockable>().locked).frameInfo.name);

		foreach (var frame in Enumerable.ToArray(Enumerable.Where(expected, f => f != "Market")))
		{
			Entry(frames.GetCurrentFrame().transform.Find("MenuList"), frame).G_Use();
			WaitFrame(DB.GetItem<GUIFrameInfo>(frame));
			back.Back();
			WaitFrame(start);
		}
		frames.GetCurrentFrame().transform.Find("Map").gameObject.SendMessage("OnClick");
		WaitFrame(DB.GetItem<GUIFrameInfo>("Map"));
		back.Back();
		WaitFrame(start);
	}

	// J3: a hangar point's entry opens its frame and turns the camera to its point; a play mode opens its frame; a popup
	// opens over a frame and back closes the popup first, then the frame; the popup tab and the effect message.
	[Fact]
	public void J3_HangarPointsPlayModesPopupsAndBack()
	{
		_game.BootToMenu();
		var frames = GUIFrames.instance;
		var start = frames.GetCurrentFrameInfo();
		var menu = frames.GetCurrentFrame().gameObject;
		var back = Object.FindObjectOfType<GUIBackFrameButton>();
		var cases = DB.GetItem<GUIFrameInfo>("Cases");

		// The hangar scene holds its points' entries.
		var points = HangarMenu.instance.transform.Find("MenuPointList");
		Assert.Equal(new[] { "BikeMenu", "BikeUpgrade", "Cases", "Market", "Suits" }, Enumerable.OrderBy(Enumerable.Select(points.GetComponentsInChildren<GUIItemViewHangarMenuPoint>(), p => p.menuPoint.frameInfo.name), n => n));
		Entry(points, "Cases").G_Use();
		WaitFrame(cases);
		Assert.Same(cases, ((HangarMenuPoint)HangarMenu.instance.camera.currentPoint).frameInfo);

		GUIGame.ShowHelper("Tap a case");
		var helper = DB.GetItem<GUIPopupInfo>("HelperPopup");
		_game.RunUntil(() => GUIPopups.instance.IsShowed(helper), 5, "the helper shown");
		back.Back();
		_game.RunUntil(() => GUIPopups.instance.IsHided(helper), 5, "the helper closed");
		Assert.Same(cases, frames.GetCurrentFrameInfo());
		back.Back();
		WaitFrame(start);

		menu = frames.GetCurrentFrame().gameObject;
		var mode = Enumerable.Single(menu.transform.Find("PlayModeList").GetComponentsInChildren<GUIItemViewPlayMode>(), m => m.info.name == "events_mode");
		mode.Open();
		WaitFrame(DB.GetItem<GUIFrameInfo>("Events"));
		back.Back();
		WaitFrame(start);

		menu = frames.GetCurrentFrame().gameObject;
		var socials = menu.transform.Find("Popups/Socials");
		socials.GetComponent<GUIPopupMenuButton>().G_Show();
		_game.RunUntil(() => GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>("SocialsPopup")), 5, "the socials popup");
		Assert.True(socials.Find("Active").gameObject.activeSelf);

		GUIGame.ShowEffectMessage("Saved");
		_game.Run(0.1f);
		Assert.Equal("Saved", Object.FindObjectOfType<GUIMessage>().GetComponentInChildren<UILabel>().text);
	}
}
