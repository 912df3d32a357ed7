using System;
using Enumerable = System.Linq.Enumerable;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

/// <summary>
/// A popup opened over its screen closes by its own Close button and by back (the device's back key), the screen
/// under it still shown; back on the main menu keeps it.
/// </summary>
[Collection("Game")]
public class PopupsBackTests
{
	readonly GameFixture _game;

	public PopupsBackTests(GameFixture game)
	{
		_game = game;
	}

	static GUIBackFrameButton Back()
	{
		return UnityEngine.Object.FindObjectOfType<GUIBackFrameButton>();
	}

	void WaitFrame(string frame)
	{
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo()?.name == frame && !GUIFrames.instance.InProcess(), 10, frame + " shown");
	}

	// Opens the popup over the frame, closes it by its Close child, opens it again and closes it by back.
	void ClosesByButtonAndBack(string frame, string popup, Action open)
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		foreach (var byButton in new[] { true, false })
		{
			open();
			var form = _game.WaitPopup(popup);
			if (byButton)
				form.transform.Find("Close").GetComponent<GUIButtonClosePopup>().Close();
			else
				Back().Back();
			_game.RunUntil(() => GUIPopups.instance.IsHided(info), 5, popup + " closed");
			WaitFrame(frame);
		}
	}

	[Fact]
	public void PopupsCloseByTheirButtonAndByBackOverTheirScreen()
	{
		_game.BootToMenu();
		var socials = GUIFrames.instance.GetCurrentFrame().transform.Find("Popups/Socials").GetComponent<GUIPopupMenuButton>();
		ClosesByButtonAndBack("MainMenu", "SocialsPopup", socials.G_Show);

		GUIFrames.instance.GetCurrentFrame().transform.Find("Map").gameObject.SendMessage("OnClick");
		WaitFrame("Map");
		_game.Run(0.1f);
		var level = Enumerable.First(GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<GUIItemViewPlayableInfo>(), l => (l.item as DBItem)?.name == "storyline_1");
		ClosesByButtonAndBack("Map", "StartLevelPopup", level.OpenLink);
	}

	[Fact]
	public void BackOnTheMainMenuKeepsIt()
	{
		_game.BootToMenu();
		Assert.DoesNotContain(GUIPopups.instance.GetCurrentPopups(), p => p.GetComponent<GUIBackPopup>() != null);
		Back().Back();
		_game.Run(1);
		WaitFrame("MainMenu");
		Assert.Equal(GUIModuleState.Ready, GUIFrames.instance.GetCurrentFrame().state);
	}
}
