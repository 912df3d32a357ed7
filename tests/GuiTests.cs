/*
 * Drives the GUI framework on a throwaway resource folder. Folder writes a database of frame,
 * popup and action items and their prefabs as JSON files. Start boots the engine on that folder
 * and instantiates the GUI root. Each test then steps engine frames with RunWhile until a
 * transition ends. Frame prefabs carry a TestCounter plus an event hook that calls its Hit, so hit
 * counts show which frame events fired. Dispose resets the engine after each test.
 */
using System;
using System.IO;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Xunit;

/// <summary>
/// Counts the messages a MessageDelegate sends it.
/// </summary>
public class TestCounter : MonoBehaviour
{
	/// <summary>
	/// Raised once per Hit call; the frame tests read it to count how often an event hook fired.
	/// </summary>
	public int hits;

	public void Hit()
	{
		hits++;
	}
}

/// <summary>
/// The GUI framework through the game's own views and actions: frames and popups from their info
/// items' prefabs, the back stack, action trees, lists.
/// </summary>
public class GuiTests : IDisposable
{
	// Leaves a clean engine for the tests that follow.
	public void Dispose()
	{
		EngineHost.Reset();
	}

	/// <summary>
	/// Builds a child object named Events whose GUIVIewFrameEvents component lists, under the given
	/// field, one call to Hit on a TestCounter; StartFrame wires it to _onRestore and MenuFrame to
	/// _onBack.
	/// </summary>
	static string Events(string field)
	{
		return "{\"name\": \"Events\", \"components\": [{\"type\": \"Vellatix.Dirt.GUIVIewFrameEvents\", \"fields\": {\"" + field
			+ "\": [{\"_target\": {\"ref\": \"\", \"component\": \"TestCounter\"}, \"_methodName\": \"Hit\"}]}}]}";
	}

	static string Folder()
	{
		var dir = Path.Combine(Path.GetTempPath(), "gui-tests-" + Guid.NewGuid().ToString("N"));
		// Paths and contents alternate: even indices are paths under the folder without the .json
		// extension, odd ones the JSON written there; DB entries name each item's type and
		// DBResources entries hold their prefabs.
		var files = new[]
		{
			"DB/StartFrame", "{\"type\": \"Vellatix.GUIFrameInfo\"}",
			"DB/MenuFrame", "{\"type\": \"Vellatix.GUIFrameInfo\"}",
			"DB/Question", "{\"type\": \"Vellatix.GUIPopupInfo\"}",
			"DB/ShowMenu", "{\"type\": \"Vellatix.AppActionInfo\"}",
			"DB/Ask", "{\"type\": \"Vellatix.AppActionInfo\"}",
			"DBResources/StartFrame/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.GUIFrame\"}, {\"type\": \"TestCounter\"}], \"children\": [" + Events("_onRestore") + "]}}",
			"DBResources/MenuFrame/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.GUIFrame\"}, {\"type\": \"TestCounter\"}], \"children\": [" + Events("_onBack") + "]}}",
			"DBResources/Question/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.GUIPopup\"}], \"children\": [{\"name\": \"View\", \"components\": [{\"type\": \"Vellatix.Dirt.GUIViewQuestion\", \"fields\": {\"_messageLabel\": {\"ref\": \"View/Label\"}}}], \"children\": [{\"name\": \"Label\", \"components\": [{\"type\": \"UILabel\"}]}]}]}}",
			"DBResources/ShowMenu/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.AppActionRoot\"}], \"children\": [{\"name\": \"1\", \"components\": [{\"type\": \"Vellatix.Dirt.Actions.AppActionShowGUIFrame\", \"fields\": {\"frameInfo\": \"DB/MenuFrame\"}}]}]}}",
			"DBResources/Ask/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.AppActionRoot\"}], \"children\": ["
				+ "{\"name\": \"1\", \"components\": [{\"type\": \"Vellatix.Dirt.Actions.AppActionShowPopup\", \"fields\": {\"popupInfo\": \"DB/Question\", \"waitForClose\": true}}]},"
				+ "{\"name\": \"2\", \"components\": [{\"type\": \"Vellatix.Dirt.AppActionDelay\", \"fields\": {\"delay\": 0.5}}]}]}}",
			"DB/ListPopup", "{\"type\": \"Vellatix.GUIPopupInfo\"}",
			"DBResources/ListPopup/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.GUIPopup\"}], \"children\": ["
				+ "{\"name\": \"Items\", \"components\": [{\"type\": \"Vellatix.GUIViewDBItems\", \"fields\": {\"_itemTypeName\": \"Vellatix.GUIFrameInfo\"}}]},"
				+ "{\"name\": \"List\", \"components\": [{\"type\": \"Vellatix.GUIListGrid\", \"fields\": {\"maxPerLine\": 1, \"itemPrefab\": \"ListItem\","
				+ "\"itemsProperty\": {\"_target\": {\"ref\": \"Items\", \"component\": \"Vellatix.GUIViewDBItems\"}, \"_propertyName\": \"items\"}}}]}]}}",
			"ListItem", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.GUIListItem\"}], \"children\": [{\"name\": \"Point\", \"components\": [{\"type\": \"Vellatix.Dirt.GUIItemViewDBKeyPoint\"}]}]}}",
			"GUI", "{\"gameObject\": {\"name\": \"App\", \"components\": [{\"type\": \"Vellatix.AppModules\"}, {\"type\": \"Vellatix.AppActions\"}], \"children\": ["
				+ "{\"name\": \"Frames\", \"components\": [{\"type\": \"Vellatix.GUIFrames\"}]},"
				+ "{\"name\": \"Popups\", \"components\": [{\"type\": \"Vellatix.GUIPopups\"}]},"
				+ "{\"name\": \"Start\", \"components\": [{\"type\": \"Vellatix.GUIStartFrame\", \"fields\": {\"frameInfo\": \"DB/StartFrame\"}}]}]}}",
		};
		// Steps by two over the path/content pairs, creating each file's directory before writing
		// it.
		for (int i = 0; i < files.Length; i += 2)
		{
			var file = Path.Combine(dir, files[i] + ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, files[i + 1]);
		}
		return dir;
	}

	static void Start()
	{
		// Reset first so the new folder, data path and cleared prefs apply to a clean engine.
		EngineHost.Reset();
		var dir = Folder();
		EngineHost.SetResourcesFolder(dir);
		// Persistent data lives under the new temp folder too, so each Start gets its own.
		EngineHost.SetPersistentDataPath(Path.Combine(dir, "data"));
		PlayerPrefs.DeleteAll();
		Assert.NotNull(EngineHost.Instantiate("GUI"));
		// Two frames let the GUI root start up; the tests then expect StartFrame to be current and
		// Ready.
		EngineHost.Frame();
		EngineHost.Frame();
	}

	static void RunWhile(Func<bool> condition)
	{
		// At most 300 frames of 0.05 s, or 15 simulated seconds; the assert afterwards fails the
		// test if the condition still holds.
		for (int i = 0; i < 300 && condition(); i++)
		{
			EngineHost.Frame(0.05f);
		}
		Assert.False(condition());
	}

	[Fact]
	public void FrameOpensAndGoesBack()
	{
		Start();
		var frames = GUIFrames.instance;
		var startInfo = DB.GetItem<GUIFrameInfo>("StartFrame");
		var menuInfo = DB.GetItem<GUIFrameInfo>("MenuFrame");

		Assert.Same(startInfo, frames.GetCurrentFrameInfo());
		Assert.Equal(GUIModuleState.Ready, frames.GetState(startInfo));

		GUIFrameInfo shown = null;
		Action<GUIFrameInfo> onShow = i => shown = i;
		GUIFrameInfo.beforeShow += onShow;
		// The ShowMenu tree has one child, an AppActionShowGUIFrame for MenuFrame.
		var root = AppModules.GetInstance<AppActions>().GetAction(DB.GetItem<AppActionInfo>("ShowMenu"));
		root.StartAction(false, null);
		// Waiting for the tree is not waiting for the frame transition; InProcess is awaited
		// separately below before Ready is checked.
		RunWhile(() => root.executed);
		GUIFrameInfo.beforeShow -= onShow;

		Assert.Same(menuInfo, shown);
		Assert.Same(menuInfo, frames.GetCurrentFrameInfo());
		Assert.Same(startInfo, frames.GetPreviousFrameInfo());
		Assert.True(frames.ContainsInStack(startInfo));
		// The start frame stays in the back stack but is no longer shown.
		Assert.Equal(GUIModuleState.None, frames.GetState(startInfo));
		RunWhile(() => frames.InProcess());
		Assert.Equal(GUIModuleState.Ready, frames.GetState(menuInfo));
		var menuCounter = frames.GetCurrentFrame().GetComponent<TestCounter>();

		GUIFormInfo backed = null;
		Action<GUIFormInfo> onBack = i => backed = i;
		GUIFrames.beforeBack += onBack;
		// beforeBack fires inside Back itself, which is why the handler can be removed before any
		// frame runs.
		new GameObject("Back").AddComponent<GUIBackFrameButton>().Back();
		GUIFrames.beforeBack -= onBack;
		RunWhile(() => frames.InProcess());

		Assert.Same(menuInfo, backed);
		// The menu's _onBack hook fired once.
		Assert.Equal(1, menuCounter.hits);
		Assert.Same(startInfo, frames.GetCurrentFrameInfo());
		Assert.Null(frames.GetPreviousFrameInfo());
		Assert.True(frames.IsHided(menuInfo));
		// The start frame's own TestCounter counts its _onRestore hook, which fired once on the
		// return.
		Assert.Equal(1, frames.GetCurrentFrame().GetComponent<TestCounter>().hits);
	}

	[Fact]
	public void ActionTreeShowsPopupAndRunsToItsEnd()
	{
		Start();
		var popups = GUIPopups.instance;
		var question = DB.GetItem<GUIPopupInfo>("Question");
		bool accepted = false;

		var actions = AppModules.GetInstance<AppActions>();
		var info = DB.GetItem<AppActionInfo>("Ask");
		// The message text and the accept callback go to the tree's actions; the popup's label and
		// G_Accept use them below.
		actions.StartAction(info, false, new object[] { "Sure?", (Action)(() => accepted = true), null });
		var root = actions.GetAction(info);
		// One frame is enough for the popup to be shown.
		EngineHost.Frame(0.05f);

		Assert.True(root.executed);
		Assert.True(popups.IsShowed(question));
		var popup = popups.GetComponent(question);
		Assert.Equal("Sure?", popup.GetComponentInChildren<UILabel>().text);
		Assert.Single(popups.GetCurrentPopups());

		popup.GetComponentInChildren<GUIViewQuestion>().G_Accept();
		// G_Accept runs the callback at once, before any frame is stepped.
		Assert.True(accepted);
		RunWhile(() => popups.IsShowed(question));
		// Still running: waitForClose held the tree on the popup, and its second child, a 0.5 s
		// delay, comes next.
		Assert.True(root.executed);

		RunWhile(() => root.executed);
		Assert.True(popups.IsHided(question));
		Assert.Empty(popups.GetCurrentPopups());
	}

	[Fact]
	public void ListShowsTheItemsOfAView()
	{
		Start();
		var popups = GUIPopups.instance;
		var popupInfo = DB.GetItem<GUIPopupInfo>("ListPopup");

		// ForceImmediate lets the list be read without stepping frames.
		popups.Show(popupInfo, ShowOptions.ForceImmediate);
		var list = popups.GetComponent(popupInfo).GetComponentInChildren<GUIListGrid>();
		var items = list.currentListItems;

		// The Items view lists the two GUIFrameInfo items, StartFrame and MenuFrame, and the grid
		// makes one ListItem for each.
		Assert.Equal(2, list.elementCount);
		Assert.Same(DB.GetItem<GUIFrameInfo>("MenuFrame"), items[0].item);
		Assert.Same(DB.GetItem<GUIFrameInfo>("StartFrame"), items[1].GetComponentInChildren<GUIItemViewDBKeyPoint>().dbItem);
		Assert.Equal(1, items[1].index);
		// maxPerLine 1 puts each item on its own row, so index 1 sits at y -100.
		Assert.Equal(-100f, items[1].transform.localPosition.y);
		// Items are parented to the grid itself.
		Assert.Same(list.transform, items[0].transform.parent);
	}
}
