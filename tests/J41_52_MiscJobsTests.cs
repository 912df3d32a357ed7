using System;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Ads;
using Vellatix.Dirt.Views;
using Xunit;
using static GameFixture;

/// <summary>
/// J41-J48, J51, J52: notifications, ads, analytics, settings, terms of use, rate us, links, profile
/// transfer, data binding and custom localization, on the booted game against the stand-in server.
/// </summary>
[Collection("Game")]
public class J41_52_MiscJobsTests
{
	readonly GameFixture _game;

	public J41_52_MiscJobsTests(GameFixture game)
	{
		_game = game;
	}

	// Boots (keepData: on the last boot's data, a restart on the same device; keepServer: against the last boot's
	// server) with these keys merged into the login answer, to the main menu, where the terms of use asked at the
	// start are accepted unless told not to.
	void Login(JObject login = null, bool keepData = false, bool acceptTerms = true, bool keepServer = false)
	{
		_game.Boot(keepData, keepServer);
		if (login != null)
		{
			_game.server.answers["login"] = login;
		}
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo()?.name == "MainMenu" && !GUIFrames.instance.InProcess(), 60, "at the main menu");
		if (acceptTerms && !App.instance.termsOfUseInfo.boolean)
		{
			_game.WaitPopup("TermsOfUsePopup").GetComponent<GUIViewTermsOfUse>().AcceptTerms();
		}
	}

	static string FromNow(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(seconds).ToString("o");
	}

	// Back to the main menu, then (for another frame) its entry there.
	GameObject ShowFrame(string frame)
	{
		var frames = GUIFrames.instance;
		_game.RunUntil(() => !frames.InProcess(), 10, "frames idle");
		if (frames.GetCurrentFrameInfo().name != "MainMenu")
		{
			UnityEngine.Object.FindObjectOfType<GUIBackFrameButton>().Back();
			_game.RunUntil(() => !frames.InProcess() && frames.GetCurrentFrameInfo().name == "MainMenu", 10, "back at the main menu");
		}
		if (frame != "MainMenu")
		{
			var entries = frames.GetCurrentFrame().transform.Find("MenuList").GetComponentsInChildren<GUIItemViewFrameMenuElement>();
			Enumerable.Single(entries, e => e.frameInfo.name == frame).GetComponent<GUIItemViewLockable>().G_Use();
		}
		_game.RunUntil(() => !frames.InProcess() && frames.GetCurrentFrameInfo().name == frame, 10, frame + " shown");
		return frames.GetCurrentFrame().gameObject;
	}

	JObject Sent(string command)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, 10, command + " sent");
		return Assert.Single(_game.server.Received(command));
	}

	static T Item<T>(string name) where T : DBItem
	{
		return DB.GetItem<T>(name);
	}

	// The messages logged while it is alive (the stand-ins log the calls that leave the game).
	sealed class Logs : IDisposable
	{
		public readonly List<string> lines = new List<string>();

		public Logs()
		{
			Application.logMessageReceived += OnLog;
		}

		void OnLog(string condition, string stackTrace, LogType type)
		{
			lines.Add(condition);
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}
	}

	[Fact]
	public void J41_LocalNotifications_ScheduledOnPauseClearedOnResume()
	{
		Login(Profile(("fuel@count", 7), ("fuel@updatedAt", FromNow(0)),
			("case_slot_1@case", "game_case_1"), ("case_slot_1@unlocking", true), ("case_slot_1@unlockStartedAt", FromNow(-1800))));
		var scheduled = Prime31.EtceteraAndroid.scheduledNotifications;
		scheduled.Clear();

		EngineHost.Pause(true);
		var inactive = Assert.Single(scheduled, n => n.title == "We miss you");
		Assert.Equal(3 * 86400, inactive.secondsFromNow);
		// Three fuel units missing at 600 s each.
		var fuel = Assert.Single(scheduled, n => n.title == "Fuel is full");
		Assert.InRange(fuel.secondsFromNow, 1700, 1800);
		// The case slot unlocks 3600 s after its start, half an hour ago.
		Assert.InRange(Assert.Single(scheduled, n => n.title == "Your case is unlocked").secondsFromNow, 1700, 1800);
		Assert.Equal(3, scheduled.Count);

		EngineHost.Pause(false);
		Assert.Empty(scheduled);

		// Turned off in the settings: nothing is scheduled.
		var notifications = ShowFrame("SettingsMenu").transform.Find("Notifications");
		var label = notifications.Find("Label").GetComponent<UILabel>();
		Assert.Equal("On", label.text);
		notifications.Find("Toggle").GetComponent<GUIItemViewSettingInfo>().G_ChangeBool();
		Assert.Equal("Off", label.text);
		EngineHost.Pause(true);
		Assert.Empty(scheduled);
		EngineHost.Pause(false);
	}

	[Fact]
	public void J42_RewardedAd_ClaimsTheTargetOnlyAfterTheAdWasWatched()
	{
		Login();
		// The daily bonus shown at login holds its ad bonus's view.
		var view = _game.WaitPopup("DailyBonusPopup").GetComponentInChildren<GUIItemViewAdsTargetInfo>();
		var ads = AppModules.GetInstance<GameAds>();

		// No ad from the network: nothing is claimed.
		Assert.True(view.attemptReady);
		Assert.False(view.canUse);
		view.ShowAds();
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("claimAdsReward"));
		// Any module with an ad for the target serves it: Unity Ads' zone for it.
		UnityEngine.Advertisements.Advertisement.testAdReady = true;
		Assert.True(view.canUse);
		UnityEngine.Advertisements.Advertisement.testAdReady = false;

		HeyzapAds.testAdsAvailable = true;
		try
		{
			HZIncentivizedAd.Fetch();
			Assert.True(view.canUse);
			_game.server.answers["claimAdsReward"] = Profile(("daily_bonus_ads_attempts@count", 0), ("daily_bonus_ads_attempts@lastUsage", FromNow(0)), ("daily_bonus_ads_attempts@refreshTime", FromNow(0)));
			view.ShowAds();
			_game.RunUntil(() => ads.rewardedAdsCount == 1, 10, "the rewarded ad counted");
		}
		finally
		{
			HeyzapAds.testAdsAvailable = false;
		}
		Assert.Equal("daily_bonus_ads", (string)Sent("claimAdsReward")["item"]);
		// The day's one attempt is used.
		Assert.Equal(0, view.targetEntry.attempts);
		Assert.False(view.attemptReady);
	}

	[Fact]
	public void J42_InterstitialOnResumeThenBannerOnTheMainMenuOnly()
	{
		bool interstitial = false;
		Action onShowed = () => interstitial = true;
		HeyzapAds.testAdsAvailable = true;
		GameAds.contextAdsShowed += onShowed;
		try
		{
			// Level 2 unlocks the ads; today's daily bonus is taken (its popup would hide the banner).
			Login(Profile(("exp@count", 150), ("level@count", 2), ("daily_bonus@lastUse", FromNow(0))));
			Assert.False(HZBannerAd.shown);

			// Back after more than the focus cooldown.
			using (var logs = new Logs())
			{
				EngineHost.Pause(true);
				_game.Run(31);
				EngineHost.Pause(false);
				_game.RunUntil(() => interstitial, 10, "the interstitial");
				// GameAnalytics learns that this player sees ads.
				Assert.Contains("GameAnalytics: custom dimension 01 = ads", logs.lines);
			}

			// That check enabled the ads; the banner follows the frames.
			ShowFrame("Quests");
			_game.Run(0.5f);
			Assert.False(HZBannerAd.shown);
			ShowFrame("MainMenu");
			_game.RunUntil(() => HZBannerAd.shown, 5, "the main menu's banner");
			ShowFrame("Quests");
			_game.RunUntil(() => !HZBannerAd.shown, 5, "the banner hidden off the main menu");
		}
		finally
		{
			GameAds.contextAdsShowed -= onShowed;
			HeyzapAds.testAdsAvailable = false;
		}
	}

	[Fact]
	public void J43_Analytics_LoginEventAndServerEventsReachThePlatforms()
	{
		using (var logs = new Logs())
		{
			var login = Profile();
			login["analyticEvents"] = JArray.Parse("[{'eventType': 'ResourceSink', 'platform': 'game_analytics', 'currency': 'coins', 'count': 10, 'eventName': 'buy', 'contextItem': 'bike_2'},"
				+ "{'eventType': 'Design', 'platform': 'game_analytics', 'eventName': 'menu:open', 'value': 2}]");
			login["analyticResourceEvents"] = new JArray("buy");
			// Level 2 opens the market.
			login["profileData"]["level@count"] = 2;
			login["profileData"]["exp@count"] = 150;
			Login(login);

			// The login command's emitter sends its event to Kochava; the server's events go to GameAnalytics.
			Assert.Contains("Kochava: event login", logs.lines);
			Assert.Contains("GameAnalytics: resource Sink 10 coins buy bike_2", logs.lines);
			Assert.Contains("GameAnalytics: design menu:open = 2", logs.lines);
			Assert.Equal(new[] { "buy" }, GameAnalyticsSDK.GameAnalytics.SettingsGA.ResourceItemTypes);

			// The market opened from its menu entry, and a slot bought there (its 500 coins taken off).
			var slot = ShowFrame("Market").GetComponentInChildren<GUIItemViewMarketSlotInfo>();
			// On this platform GameAnalytics logs the calls it would make.
			Assert.Contains(logs.lines, l => l.EndsWith("addDesignEvent(UX:Market)"));
			Assert.Contains("Facebook: app event UX:Market ", logs.lines);
			_game.server.answers["buyMarketSlot"] = Profile(("market_1_slot_1@bought", true), ("coins@count", 500));
			slot.BuySlot();
			_game.RunUntil(() => logs.lines.Exists(l => l.EndsWith("addResourceEvent(Sink,coins,500,shop,market_1_slot_1)")), 10, "the purchase's event");
		}
	}

	[Fact]
	public void J44_SettingsChosenInTheMenuAreKeptAcrossARestart()
	{
		Login();
		var light = new GameObject("Sun").AddComponent<Light>();
		light.shadows = LightShadows.None;
		var menu = ShowFrame("SettingsMenu");
		Func<string, GUIViewSettingInfo> setting = name => menu.transform.Find(name).GetComponent<GUIViewSettingInfo>();
		var quality = menu.transform.Find("Quality");
		Assert.Equal("High", quality.Find("Label").GetComponent<UILabel>().text);
		quality.Find("Slider").GetComponent<UIProgressBar>().value = 0;
		quality.GetComponent<GUIViewQualitySettingInfo>().G_SliderChanged();
		Assert.Equal("Low", quality.Find("Label").GetComponent<UILabel>().text);

		setting("Music").G_ChangeBool();
		Assert.True(Music.mute);
		setting("Shadows").G_ChangeBool();
		Assert.Equal(LightShadows.Soft, light.shadows);
		var languages = menu.transform.Find("Language").GetComponent<GUIViewLocalizationSettings>().languages;
		setting("Language").itemValue = Assert.Single(languages, l => l.name == "Russian");
		Assert.Equal("Музыка", setting("Music").title);
		var modes = menu.transform.Find("RideInputs").GetComponentsInChildren<GUIItemViewInputModeInfo>();
		Assert.Equal(new[] { false, true }, Enumerable.Select(modes, m => m.autoTorque));
		var autoTorque = Item<RideInputModeInfo>("AutoTorque");
		Assert.Contains(autoTorque, menu.transform.Find("RideInput").GetComponent<GUIViewInputSettings>().rideInputs);
		setting("RideInput").itemValue = autoTorque;
		// Leaving the screen reports the language chosen.
		using (var logs = new Logs())
		{
			ShowFrame("MainMenu");
			Assert.Contains(logs.lines, l => l.EndsWith("addDesignEvent(UX:Language:Russian)"));
		}

		EngineHost.Quit();
		Login(null, keepData: true);
		Assert.False(Item<AppSettingInfo>("music").boolean);
		Assert.True(Music.mute);
		Assert.True(Item<AppSettingInfo>("sfx").boolean);
		Assert.True(Item<AppSettingInfo>("shadows").boolean);
		Assert.Equal("Russian", DBText.currentLanguage.name);
		Assert.Same(Item<RideInputModeInfo>("AutoTorque"), Item<AppSettingInfo>("ride_input").item);
		Assert.Equal("low", Item<AppSettingInfo>("quality").GetItem<QualityInfo>().key);
	}

	[Fact]
	public void J44_QualityTestTurnsShadowsOffBelowItsFrameRate()
	{
		Login();
		var shadows = Item<AppSettingInfo>("shadows");
		shadows.boolean = true;
		// The game runs at 30 frames a second here, under the test's 40.
		ShowFrame("SettingsMenu").transform.Find("QualityTest").gameObject.SendMessage("OnClick");
		_game.Run(4);
		Assert.True(shadows.boolean);
		_game.RunUntil(() => !shadows.boolean, 3, "shadows off");
		Assert.True(Item<SettingInfo>("quality_tested").boolean);
	}

	[Fact]
	public void J44_RideInputFallsBackToTheBuildDefaultAndClearPrefsResetsAll()
	{
		Login();
		var rideInput = Item<AppSettingInfo>("ride_input");
		var buttons = Item<RideInputModeInfo>("Buttons");
		var actions = AppModules.GetInstance<AppActions>();
		Assert.Same(buttons, rideInput.item);
		// Not a ride input of this build.
		rideInput.item = Item<DBItem>("coins");
		Assert.Same(buttons, rideInput.item);
		rideInput.item = Item<RideInputModeInfo>("AutoTorque");
		actions.StartAction(Item<AppActionInfo>("ResetRideInputAction"));
		_game.RunUntil(() => rideInput.item == buttons, 5, "the ride input reset");

		var music = Item<AppSettingInfo>("music");
		music.boolean = false;
		Assert.True(Music.mute);
		actions.StartAction(Item<AppActionInfo>("ClearPrefsAction"));
		_game.RunUntil(() => music.boolean, 5, "the settings cleared");
		Assert.False(Music.mute);
		Assert.False(music.writed);
	}

	[Fact]
	public void J45_TermsOfUse_ListedReadAndAccepted()
	{
		// Asked at the start of the game.
		Login(acceptTerms: false);
		var accepted = App.instance.termsOfUseInfo;
		Assert.False(accepted.boolean);
		var popup = _game.WaitPopup("TermsOfUsePopup");
		var view = popup.GetComponent<GUIViewTermsOfUse>();
		Assert.Equal("TermsOfUse", Assert.Single(view.commonTermsOfUse).name);
		Assert.Empty(view.otherTermsOfUse);

		var terms = Assert.Single(popup.GetComponentsInChildren<GUIItemViewTermsOfUseInfo>());
		Assert.Equal("Terms of use", terms.title);
		using (var logs = new Logs())
		{
			terms.Read();
			Assert.Contains("Application.OpenURL: https://example.com/terms", logs.lines);
		}
		view.AcceptTerms();
		Assert.True(accepted.boolean);
		_game.RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("TermsOfUsePopup")), 5, "the terms closed");

		// Not asked again on the same device.
		EngineHost.Quit();
		Login(null, keepData: true, acceptTerms: false);
		_game.Run(0.5f);
		Assert.True(GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>("TermsOfUsePopup")));
	}

	[Fact]
	public void J46_RateUs_OpensTheStorePageAndIsRememberedOnTheDevice()
	{
		Login();
		var menu = ShowFrame("SettingsMenu");
		var rate = menu.GetComponentInChildren<GUIViewRateUs>();
		Assert.False(rate.rateUs.completed);
		rate.MarkAsAked();
		Assert.InRange(rate.rateUs.askedAt, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
		using (var logs = new Logs())
		{
			menu.GetComponentInChildren<GUIViewCurrentPlatform>().RateUs();
			Assert.Contains("Application.OpenURL: https://example.com/rate", logs.lines);
		}
		rate.MarkAsCompleted();

		Login(null, keepData: true);
		Assert.True(AppModules.GetInstance<RateUs>().completed);
	}

	[Fact]
	public void J47_OtherGamesSupportAndErrorReport_OpenTheirLinks()
	{
		Login();
		var menu = ShowFrame("SettingsMenu");
		Assert.Equal(new[] { "other_game_2", "other_game_1" }, Enumerable.Select(menu.GetComponentInChildren<GUIViewOtherGames>().games, g => g.name));
		var games = menu.GetComponentsInChildren<GUIItemViewOtherGameInfo>();
		Assert.Equal(2, games.Length);
		using (var logs = new Logs())
		{
			games.Single(g => g.info.name == "other_game_2").OpenLink();
			menu.GetComponentInChildren<GUIViewContactWithUs>().ContactWithUs();
			menu.GetComponentInChildren<GUIViewCurrentPlatform>().GoToAppUpdate();
			// NGUI sends OnClick to a clicked button's object.
			menu.transform.Find("Privacy").gameObject.SendMessage("OnClick");
			Assert.Equal(new[] { "https://example.com/games/enduro", "https://example.com/support", "https://example.com/update", "https://example.com/privacy" },
				Enumerable.Select(Enumerable.Where(logs.lines, l => l.StartsWith("Application.OpenURL: ")), l => l.Substring(21)));
		}

		// A failed command shows the error popup, which reports it by mail.
		_game.server.answers["getToken"] = new JObject { ["result"] = false, ["error"] = "expired", ["errorCode"] = 42 };
		AppModules.GetInstance<ProfileSync>().GetToken();
		var report = _game.WaitPopup("ServerErrorPopup").GetComponent<GUIItemViewServerCommand>();
		Assert.Equal(42, report.errorCode);
		using (var logs = new Logs())
		{
			report.ReportErrorCode();
			Assert.Contains(logs.lines, l => l.StartsWith("Application.OpenURL: mailto:support@example.com?subject=Error%2042&body=Command%3A%20getToken"));
		}
	}

	[Fact]
	public void J48_ProfileTransfer_ASecondDeviceEntersTheTokenAndLoadsTheFirstsProfile()
	{
		Login();
		var view = ShowFrame("SettingsMenu").GetComponentInChildren<GUIViewProfileSync>();
		Assert.False(view.hasMyToken);
		view.RefreshToken();
		// The settings screen shows the token the stand-in issued and its time left.
		var tokenLabel = view.transform.parent.Find("ProfileSyncToken").GetComponent<UILabel>();
		_game.RunUntil(() => !string.IsNullOrEmpty(tokenLabel.text), 10, "the token shown");
		var timeLeft = view.transform.parent.Find("ProfileSyncTimeLeft").GetComponent<UILabel>();
		_game.RunUntil(() => timeLeft.text == "59 min", 2, "the token's time left");
		var token = tokenLabel.text;

		// Another device (its own data) on the same server, whose player starts otherwise, enters that token.
		_game.server.seed["userName"] = "Other";
		_game.server.seed["coins@count"] = 5;
		Login(keepServer: true);
		Assert.Equal("Other", Vellatix.Dirt.Profile.instance.userName);
		view = ShowFrame("SettingsMenu").GetComponentInChildren<GUIViewProfileSync>();
		// A token the server never issued, or none, is refused: the error is shown and the device keeps its profile.
		foreach (var wrong in new[] { "WRONG1", "" })
		{
			view.otherToken = wrong;
			view.SyncWithOtherProfile();
			_game.WaitPopup("ServerErrorPopup").GetComponentInChildren<GUIButtonClosePopup>().Close();
			_game.Idle();
			Assert.Equal("Other", Vellatix.Dirt.Profile.instance.userName);
		}
		view.otherToken = token;
		view.SyncWithOtherProfile();
		_game.RunUntil(() => Vellatix.Dirt.Profile.instance.userName == "Player", 10, "the first device's profile");
		Assert.Equal(1000, Item<GameCounterInfo>("coins").GetCount());

		// From then on that device logs in to that profile.
		Login(keepData: true, keepServer: true);
		Assert.Equal("Player", Vellatix.Dirt.Profile.instance.userName);
		Assert.Equal(1000, Item<GameCounterInfo>("coins").GetCount());
	}

	[Fact]
	public void J51_Binding_ASettingReachesItsLabelThroughATranslator()
	{
		Login();
		var menu = ShowFrame("SettingsMenu");
		var label = menu.transform.Find("MusicLabel").GetComponent<UILabel>();
		Assert.Equal("Music: True", label.text);
		menu.transform.Find("Music").GetComponent<GUIViewSettingInfo>().G_ChangeBool();
		Assert.Equal("Music: False", label.text);

		// The main menu's entries show their items' titles, in the language chosen.
		Item<AppSettingInfo>("language").item = Item<LanguageInfo>("Russian");
		var entries = ShowFrame("MainMenu").transform.Find("MenuList").GetComponentsInChildren<GUIItemViewFrameMenuElement>();
		var quests = Enumerable.Single(entries, e => e.frameInfo.name == "Quests").transform.parent.Find("Title").GetComponent<UILabel>();
		Assert.Equal("Задания", quests.text);
		Item<AppSettingInfo>("language").item = Item<LanguageInfo>("English");
		Assert.Equal("Quests", quests.text);
	}

	[Fact]
	public void J52_CustomLocalization_BuildsLevelTitlesInTheCurrentLanguage()
	{
		Login();
		var level = Item<StorylineLevelInfo>("storyline_1");
		Assert.Equal("Motocross: level 1", level.GetTitle());
		Assert.Equal("Motocross: ranked", Item<RankedLevelInfo>("ranked_1").GetTitle());
		Assert.Equal("Motocross: level 1", Item<GrindPointInfo>("grind_point_1").GetTitle());
		Assert.Equal("Rookie: stage 1, level 1", Item<BikePointLevelInfo>("bike_point_1").GetTitle());
		Item<AppSettingInfo>("language").item = Item<LanguageInfo>("Russian");
		Assert.Equal("Мотокросс: уровень 1", level.GetTitle());
		Assert.Equal("Мотокросс: рейтинг", Item<RankedLevelInfo>("ranked_1").GetTitle());
	}
}
