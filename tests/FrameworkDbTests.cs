/*
 * Writes a small JSON Resources tree to a new temporary folder and points the engine host at it.
 * It then checks item lookups by count, type and name, runs one frame of the start prefab, and
 * follows one setting through its value, save, reload and clear. WriteResources must run first: it
 * resets the engine host before setting the folders, so each run starts from its own files.
 */
using System;
using System.IO;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Private;
using Xunit;

// The DB layer and app services through the game's own settings (AppSettings, SfxSetting,
// LanguageSetting) on a small Resources folder written here.
public class FrameworkDbTests
{
	/// <summary>
	/// The folder name carries a new GUID, so runs never share files. Each write adds ".json" to
	/// the path and creates missing folders first. Persistent data goes to a Data folder beside
	/// Resources, so saved settings also stay inside this run's folder.
	/// </summary>
	private static string WriteResources()
	{
		var root = Path.Combine(Path.GetTempPath(), "framework-db-" + Guid.NewGuid().ToString("N"));
		Action<string, string> write = (path, json) =>
		{
			var file = Path.Combine(root, "Resources", path + ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, json);
		};
		// The Sfx item's defaultBoolean of true is the value the test expects back once its store
		// is cleared.
		write("DB/Sfx", "{\"type\": \"Vellatix.Dirt.AppSettingInfo\", \"fields\": {\"defaultBoolean\": true}}");
		write("DB/Language", "{\"type\": \"Vellatix.Dirt.AppSettingInfo\"}");
		write("DB/English", "{\"type\": \"Vellatix.LanguageInfo\"}");
		write("DB/Settings", "{\"type\": \"Vellatix.Private.DBStore\"}");
		write("DBResources/Sfx/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.Dirt.SfxSetting\"}]}}");
		write("DBResources/Language/Prefab", "{\"gameObject\": {\"components\": [{\"type\": \"Vellatix.Dirt.LanguageSetting\", \"fields\": {\"defaultLanguage\": \"English\"}}]}}");
		write("DBResources/English/Text", "{\"type\": \"Vellatix.LanguageTexts\", \"fields\": {\"texts\": [{\"key\": \"Sfx.Title\", \"text\": \"Sound\"}]}}");
		write("Start", "{\"gameObject\": {\"name\": \"App\", \"components\": [{\"type\": \"Vellatix.AppModules\"}], \"children\": [{\"name\": \"Settings\", \"components\": [{\"type\": \"Vellatix.Dirt.AppSettings\"}]}]}}");
		EngineHost.Reset();
		EngineHost.SetResourcesFolder(Path.Combine(root, "Resources"));
		EngineHost.SetPersistentDataPath(Path.Combine(root, "Data"));
		return root;
	}

	[Fact]
	public void ItemsSettingsAndModules()
	{
		WriteResources();

		// The four items are the four files under DB: Sfx, Language, English and Settings. Two of
		// them, Sfx and Language, are AppSettingInfo.
		Assert.Equal(4, DB.GetItems().Length);
		Assert.Equal(2, DB.GetItems<AppSettingInfo>().Count);
		var sfx = DB.GetItem<AppSettingInfo>("Sfx");
		Assert.NotNull(sfx);
		// A lookup filters by type as well as name: the item named Sfx exists, but it is not a
		// LanguageInfo, so the result is null.
		Assert.Null(DB.GetItem<LanguageInfo>("Sfx"));

		EngineHost.Instantiate("Start");
		EngineHost.Frame();
		Assert.Equal(1f, AppModules.instance.initProgress);
		var settings = AppModules.GetInstance<AppSettings>();
		Assert.NotNull(settings);
		// Each setting prefab finds the item it was made for.
		Assert.Same(sfx, settings.GetSetting(sfx).info);
		Assert.False(Sfx.mute);
		Assert.Equal("English", DBText.currentLanguage.name);
		Assert.Equal("Sound", sfx.GetTitle());

		sfx.boolean = false;
		Assert.True(Sfx.mute);
		Registry.SaveAll();

		// The saved value is read back from the PlayerPrefs file.
		EngineHost.Reset();
		Registry.Reload("Settings/Sfx");
		Assert.False(sfx.boolean);

		// Clearing the Settings store drops the saved false, so the value falls back to the true
		// default from the Sfx JSON.
		Registry.Clear(DB.GetItem<DBStore>());
		Assert.True(sfx.boolean);
	}
}
