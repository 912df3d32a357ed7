using Newtonsoft.Json.Linq;
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using Xunit;

// J10-J16, J49 (and J50's unlock after a level-up): the garage (bikes, upgrades, parts, suits), the profile
// card, level-up, rewards and badges, through the booted game, the stand-in server and the frames' and popups'
// own views, reached from the main menu. The server applies no rules, so a test puts into its answer the
// profile changes the real server would make.
[Collection("Game")]
public class GarageTests
{
	readonly GameFixture _game;

	public GarageTests(GameFixture game)
	{
		_game = game;
	}

	// Boots and logs in; loginProfile adds keys to the profile the server holds, answers (command, json) are
	// held by the server from the start.
	void Login(string loginProfile = null, params string[] answers)
	{
		_game.Boot();
		_taken.Clear();
		// The market was refreshed at login (else every profile reload starts a market refresh).
		_game.server.seed["market_1@startedAt"] = System.DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
		if (loginProfile != null)
		{
			foreach (var key in JObject.Parse(loginProfile).Properties())
			{
				_game.server.seed[key.Name] = key.Value;
			}
		}
		for (int i = 0; i < answers.Length; i += 2)
		{
			Answer(answers[i], answers[i + 1]);
		}
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true, 60, "logged in");
		_game.Run(0.5f);
	}

	void Answer(string command, string json)
	{
		_game.server.answers[command] = JObject.Parse(json);
	}

	readonly System.Collections.Generic.Dictionary<string, int> _taken = new System.Collections.Generic.Dictionary<string, int>();

	// The data of the next command of that name the server receives (in order), once it has come.
	JObject Sent(string command)
	{
		_taken.TryGetValue(command, out int n);
		_game.RunUntil(() => _game.server.Received(command).Length > n, 10, command + " received");
		_taken[command] = n + 1;
		return _game.server.Received(command)[n];
	}

	// A frame opened as the user does: its entry tapped on the main menu.
	GUIFrame Open(string frame)
	{
		var info = DB.GetItem<GUIFrameInfo>(frame);
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo()?.name == "MainMenu" && !GUIFrames.instance.InProcess(), 10, "main menu");
		Entry(frame).GetComponent<GUIItemViewLockable>().G_Use();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo() == info && !GUIFrames.instance.InProcess(), 10, frame + " shown");
		return GUIFrames.instance.GetCurrentFrame();
	}

	// The view of the shown frame (or popup) whose item is that one (a list's element).
	static T Item<T>(Component form, object item) where T : GUIItemView
	{
		return form.GetComponentsInChildren<T>().First(v => Equals(v.item, item));
	}

	// A job done through its screens logs no error or exception on the way.
	void NoErrors()
	{
		Assert.Empty(_game.problems.Where(p => p.StartsWith("Error") || p.StartsWith("Exception")));
	}

	static GUIPopup Popup(string popup)
	{
		return (GUIPopup)GUIPopups.instance.GetComponent(DB.GetItem<GUIPopupInfo>(popup));
	}

	void WaitPopup(string popup)
	{
		_game.RunUntil(() => GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>(popup)), 10, popup + " shown");
	}

	[Fact]
	public void J10_BikesFrame_SelectBuyAndPaint()
	{
		Login("{'coins@count':3000}");
		var bikes = AppModules.GetInstance<ProfileBikes>();
		var bike1 = DB.GetItem<BikeInfo>("bike_1");
		var bike2 = DB.GetItem<BikeInfo>("bike_2");
		var frame = Open("Bikes");
		var view = frame.GetComponent<GUIViewBikeUpgrade>();
		var price = frame.transform.Find("Price").GetComponent<GUIItemViewPriceable>();

		// Tapped in the list, an unowned bike is only previewed; its price buys it and makes it current.
		view.SetBike(Item<GUIItemViewBikeInfo>(frame, bike2).bike);
		Assert.Same(bike1, bikes.bike);
		Assert.Same(bike2, price.item);
		Answer("upgradeItem", "{profileData:{'bike_2@isUpgraded':true,'coins@count':1000}}");
		price.G_Buy();
		Assert.Equal("bike_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => bikes.bike == bike2, 10, "bike_2 current");

		// Paint: a style tapped is previewed, bought through its price, then kept; an owned one is equipped.
		view.SetBike(Item<GUIItemViewBikeInfo>(frame, bike1).bike);
		Assert.Same(bike1, bikes.bike);
		var style1 = DB.GetItem<BikeStyleInfo>("bike_1_style_1");
		var style2 = DB.GetItem<BikeStyleInfo>("bike_1_style_2");
		view.SetStyle(Item<GUIItemViewBikeStyleInfo>(frame, style2).styleInfo);
		Assert.Same(style1, bikes.GetBikeStyle(bike1));
		Answer("upgradeItem", "{profileData:{'bike_1@stylesMask':3,'coins@count':500}}");
		frame.transform.Find("StylePrice").GetComponent<GUIItemViewPriceable>().G_Buy();
		Assert.Equal("bike_1_style_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => bikes.GetBikeStyle(bike1) == style2, 10, "style 2 kept");
		Item<GUIItemViewBikeStyleInfo>(frame, style1).G_Equip();
		Assert.Same(style1, bikes.GetBikeStyle(bike1));
		NoErrors();
	}

	[Fact]
	public void J10_BikeTooDear_OffersCoinsAndSendsNothing()
	{
		Login();
		var frame = Open("Bikes");
		frame.GetComponent<GUIViewBikeUpgrade>().SetBike(DB.GetItem<BikeInfo>("bike_2"));
		frame.transform.Find("Price").GetComponent<GUIItemViewPriceable>().G_Buy();
		WaitPopup("PurchaseCoinsPopup");
		_game.Run(0.5f);
		Assert.Empty(_game.server.Received("upgradeItem"));
		Assert.Same(DB.GetItem<BikeInfo>("bike_1"), AppModules.GetInstance<ProfileBikes>().bike);
		NoErrors();
	}

	[Fact]
	public void J11_BikeUpgradeFrame_InstallMaterialUpgradePartAndBike()
	{
		Login("{'spark_plug@count':4}");
		var plug = DB.GetItem<InventoryItemInfo>("spark_plug");
		var part = DB.GetItem<BikePartInfo>("bike_1_engine_2");
		var frame = Open("BikeUpgrade");
		Assert.Equal(4, Item<GUIItemViewInventoryItemInfo>(frame, plug).count);

		// The engine tapped in the part types: its parts show their material slots.
		frame.GetComponent<GUIViewBikeUpgrade>().UpgradePart(Item<GUIItemViewBikePartTypeUpgrade>(frame, DB.GetItem<BikePartTypeInfo>("engine")).bikePartType);
		_game.Run(0.1f);
		var partView = Item<GUIItemViewUpgradable>(frame, part);
		var slotView = partView.GetComponentInChildren<GUIItemViewBikePartSlotEntry>();
		Assert.True(slotView.canUpgradeSlot);
		Answer("installMaterials", "{profileData:{'bike_1@engine@currentMask':1,'spark_plug@count':2}}");
		slotView.G_Upgrade();
		var sent = Sent("installMaterials");
		Assert.Equal("bike_1_engine_2", (string)sent["item"]);
		Assert.Equal(0, (int)sent["slotIndex"]);
		_game.RunUntil(() => slotView.slotIsFull, 10, "slot installed");
		Assert.Equal(2, Item<GUIItemViewInventoryItemInfo>(frame, plug).count);

		// Every slot installed: the part's upgrade goes to the server.
		Assert.True(partView.canUseUpgrade);
		Answer("upgradeItem", "{profileData:{'bike_1@engine@currentLevel':2}}");
		partView.G_Upgrade();
		Assert.Equal("bike_1_engine_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => part.IsUpgraded(), 10, "part upgraded");
		_game.Idle();

		// The bike's next upgrade, bought through its price.
		var price = frame.transform.Find("Bike/Price").GetComponent<GUIItemViewPriceable>();
		Assert.Same(DB.GetItem<BikeUpgradeInfo>("bike_1_upgrade_2"), price.item);
		Answer("upgradeItem", "{profileData:{'bike_1@currentLevel':2,'coins@count':700}}");
		price.G_Buy();
		Assert.Equal("bike_1_upgrade_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => DB.GetItem<BikeUpgradeInfo>("bike_1_upgrade_2").IsUpgraded(), 10, "bike upgraded");
		NoErrors();
	}

	[Fact]
	public void J11_NoMaterials_ShowsWhereToGetThemAndSendsNothing()
	{
		Login();
		var frame = Open("BikeUpgrade");
		frame.GetComponent<GUIViewBikeUpgrade>().UpgradePart(DB.GetItem<BikePartTypeInfo>("engine"));
		_game.Run(0.1f);
		var partView = Item<GUIItemViewUpgradable>(frame, DB.GetItem<BikePartInfo>("bike_1_engine_2"));
		partView.GetComponentInChildren<GUIItemViewBikePartSlotEntry>().G_Upgrade();
		WaitPopup("InventoryItemLinksPopup");
		Popup("InventoryItemLinksPopup").GetComponentInChildren<GUIButtonClosePopup>().Close();
		_game.RunUntil(() => Popup("InventoryItemLinksPopup") == null, 10, "links popup closed");
		partView.G_Upgrade();
		WaitPopup("InventoryItemLinksPopup");
		Assert.Empty(_game.server.Received("installMaterials"));
		Assert.Empty(_game.server.Received("upgradeItem"));

		// The popup tells where the material is won: its link opens the storyline level on the map.
		var link = Popup("InventoryItemLinksPopup").GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewInventoryItemLink>();
		Assert.Same(DB.GetItem<StorylineLevelInfo>("storyline_1"), link.targetItem);
		link.OpenLink();
		WaitPopup("StartLevelPopup");
		Assert.False(GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>("InventoryItemLinksPopup")));

		// A bike of the level's list leads to its upgrade frame.
		var bike2 = Item<GUIItemViewBikeInfoPlay>(Popup("StartLevelPopup"), DB.GetItem<BikeInfo>("bike_2"));
		bike2.OpenUpgarde();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "BikeUpgrade" && !GUIFrames.instance.InProcess(), 10, "upgrade frame");
		Assert.Same(bike2.bike, GUIFrames.instance.GetCurrentFrame().GetComponent<GUIViewBikeUpgrade>().currentBikeInfo);
		NoErrors();
	}

	const string Parts = "{bikeParts:[" +
		"{id:'p1',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:10}],perks:[{perk:'grip',value:5}]}," +
		"{id:'p2',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:12}],perks:[]}]," +
		"currentBikeData:{frame:'p1'}}";

	[Fact]
	public void J12_BikeMenu_EquipUpgradeAndDisassembleParts()
	{
		Login(Parts.Replace("currentBikeData", "'blueprint_frame@count':1,currentBikeData"));
		var bike = AppModules.GetInstance<ProfileBike>();
		Answer("loadBikePartUpgradeData", "{items:[{id:'p1',hasUpgrade:true,level:2,blueprints:[{blueprint:'blueprint_frame',count:2}],stats:[{stat:'power_stat',value:11}]}]}");
		var frame = Open("BikeMenu");
		var menu = frame.GetComponent<GUIViewBikeMenu>();
		// Owned parts are decoded on the first load, best first; the saved choice is equipped.
		var parts = frame.GetComponentsInChildren<GUIItemViewBikePartDataMenu>();
		Assert.Equal(new[] { "p2", "p1" }, parts.Select(v => v.partData.id).ToArray());
		Assert.True(parts[1].isCurrent);
		Assert.Equal(10, menu.currentBikeStats.First().value);
		Assert.Equal(5, menu.currentBikePerks.First().value);

		// Tapped, a part is tried on the menu's bike; equipped, only the changed part is sent.
		parts[0].Select();
		Assert.True(parts[0].isCurrentInMenu);
		Assert.False(parts[0].isCurrent);
		parts[0].Equip();
		Assert.Equal(new[] { "p2" }, Sent("equipBikePart")["partIds"].ToObject<string[]>());
		_game.Idle();
		Assert.Equal(12, menu.currentBikeStats.First().value);

		// The next level of a part and the blueprints it takes come from the server.
		var p1Upgrade = parts[1].GetComponent<GUIItemViewBikePartDataUpgrade>();
		_game.RunUntil(() => p1Upgrade.hasUpgradeData, 10, "p1's upgrade data");
		_game.Run(0.1f);
		var upgrade = Item<Vellatix.Dirt.Views.GUIItemViewBikePartUpgradeData>(frame, p1Upgrade.upgradeData);
		var blueprint = upgrade.GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewReceiptBlueprintData>();
		Assert.Equal(1, blueprint.profileCount);
		Assert.False(blueprint.hasEnough);

		// An upgrade that brings a new part marks it new.
		Answer("upgradeBikePart", "{profileData:{bikeParts:[" +
			"{id:'p1',part:'frame_common',division:'division_1',rarity:'rarity_common',level:2,stats:[{stat:'power_stat',value:11}]}," +
			"{id:'p2',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:12}]}," +
			"{id:'p3',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:1}]}]}}");
		parts[1].Upgrade();
		Assert.Equal("p1", (string)Sent("upgradeBikePart")["partId"]);
		_game.RunUntil(() => frame.GetComponentsInChildren<GUIItemViewBikePartDataMenu>().Length == 3, 10, "parts reloaded");
		parts = frame.GetComponentsInChildren<GUIItemViewBikePartDataMenu>();
		Assert.Equal(2, parts.First(v => v.partData.id == "p1").GetComponent<GUIItemViewBikePartData>().currentLevel);
		Assert.True(parts.First(v => v.partData.id == "p3").isNew);
		Assert.False(parts.First(v => v.partData.id == "p1").isNew);
		_game.Idle();

		// Disassembling removes the part and shows its reward.
		Answer("disassembleBikePart", "{reward:{rewardItems:[{rewardItemType:'Currency',item:'coins',count:20}]},profileData:{'coins@count':1020,bikeParts:[" +
			"{id:'p1',part:'frame_common',division:'division_1',rarity:'rarity_common',level:2,stats:[{stat:'power_stat',value:11}]}," +
			"{id:'p2',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:12}]}]}}");
		parts.First(v => v.partData.id == "p3").Recycle();
		Assert.Equal("p3", (string)Sent("disassembleBikePart")["partId"]);
		WaitPopup("RewardItemsPopup");
		Assert.Equal(2, frame.GetComponentsInChildren<GUIItemViewBikePartDataMenu>().Length);
		var reward = Popup("RewardItemsPopup").GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewRewardItemData>();
		Assert.Equal(20, reward.count);
		reward.Open();
		Assert.True(reward.opened);
		NoErrors();
	}

	[Fact]
	public void J13_SuitsFrame_SelectBuyAndStyleSuit()
	{
		Login();
		var riders = AppModules.GetInstance<ProfileRiders>();
		var suit1 = DB.GetItem<RiderSuitInfo>("rider_suit_1");
		var suit2 = DB.GetItem<RiderSuitInfo>("rider_suit_2");
		Assert.Same(suit1, riders.riderSuit);
		var frame = Open("Suits");
		var view = frame.GetComponent<GUIViewRiderCustomization>();

		// Tapped in the list, an unowned suit (its badge: affordable) is tried on the rider; its price
		// buys and equips it.
		Assert.Equal(1, Item<GUIItemViewTargetNotice>(frame, suit2).noticesCount);
		view.G_SelectSuit(Item<GUIItemViewSuitInfo>(frame, suit2).suitInfo);
		Assert.Same(suit2, RiderCustomizationPositions.instance.riderData.info);
		Assert.Same(suit1, riders.riderSuit);
		Answer("upgradeItem", "{profileData:{'rider_suit_2@isUpgraded':true,'rider_suit_2@stylesMask':1,'coins@count':200}}");
		frame.transform.Find("Price").GetComponent<GUIItemViewPriceable>().G_Buy();
		Assert.Equal("rider_suit_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => riders.riderSuit == suit2, 10, "suit 2 equipped");
		_game.Idle();

		// The menu's entry counts the affordable styles of the suit worn.
		Object.FindObjectOfType<GUIBackFrameButton>().Back();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "MainMenu" && !GUIFrames.instance.InProcess(), 10, "main menu");
		Assert.Equal(1, Entry("Suits").noticesCount);
		frame = Open("Suits");
		view = frame.GetComponent<GUIViewRiderCustomization>();

		// A style of the suit, tried on, then bought through its price, is kept as the suit's style.
		var style2 = DB.GetItem<RiderSuitStyleInfo>("rider_suit_2_style_2");
		view.G_SelectStyle(Item<GUIItemViewRiderSuitStyleInfo>(frame, style2).styleInfo);
		Assert.NotSame(style2, riders.GetSuitStyle(suit2));
		Answer("upgradeItem", "{profileData:{'rider_suit_2@stylesMask':3,'coins@count':0}}");
		frame.transform.Find("StylePrice").GetComponent<GUIItemViewPriceable>().G_Buy();
		Assert.Equal("rider_suit_2_style_2", (string)Sent("upgradeItem")["item"]);
		_game.RunUntil(() => riders.GetSuitStyle(suit2) == style2, 10, "style 2 kept");
		Assert.Equal(0, Item<GUIItemViewTargetNotice>(frame, suit2).noticesCount);
		NoErrors();
	}

	[Fact]
	public void J14_ProfileFrame_NameAndCardSavedOnLeaving()
	{
		Login("{'background_2@isBought':true,'animation_2@isBought':true}");
		var profile = Profile.instance;
		var frame = Open("ProfileFrame");
		Assert.True(ProfileCustomization.instance.root.gameObject.activeSelf);

		// The name typed is sent without the line break that ends it.
		var stats = frame.GetComponentInChildren<GUIViewProfileStats>();
		stats.GetComponentInChildren<UILabel>().text = "Rider\n";
		Answer("changeUserName", "{profileData:{userName:'Rider'}}");
		stats.G_ApplyUserName();
		Assert.Equal("Rider", (string)Sent("changeUserName")["userName"]);
		_game.RunUntil(() => frame.GetComponent<GUIViewProfileUserName>().userName == "Rider", 10, "name changed");
		_game.Idle();

		// The card's items tapped are previewed; a smile pack shows its smiles.
		var card = frame.GetComponentInChildren<Vellatix.Dirt.Views.GUIViewProfileCustomization>();
		var background2 = DB.GetItem<ProfileBackgroundInfo>("background_2");
		var animation2 = DB.GetItem<ProfileAnimationInfo>("animation_2");
		card.currentAvatarInfo = Item<Vellatix.Dirt.Views.GUIItemViewAvatarInfo>(frame, DB.GetItem<AvatarInfo>("avatar_2")).info;
		card.currentBackgroundInfo = Item<Vellatix.Dirt.Views.GUIItemViewProfileBackgroundInfo>(frame, background2).info;
		card.currentAnimationInfo = (ProfileAnimationInfo)Item<GUIItemViewBuyable>(frame, animation2).info;
		card.currentSmilePackInfo = (SmilePackInfo)Item<GUIItemViewBuyable>(frame, DB.GetItem<SmilePackInfo>("smile_pack_2")).info;
		Assert.Equal(new[] { "smile_2", "smile_4" }, frame.GetComponentsInChildren<GUIItemViewRideSmileInfo>().Select(s => s.info.name));

		// Leaving the frame saves the bought changes only: unbought items were a preview.
		Answer("changeUserBackground", "{profileData:{userBackground:'background_2'}}");
		Answer("changeUserAnimation", "{profileData:{userAnimation:'animation_2'}}");
		Object.FindObjectOfType<GUIBackFrameButton>().Back();
		Assert.Equal("background_2", (string)Sent("changeUserBackground")["item"]);
		Assert.Equal("animation_2", (string)Sent("changeUserAnimation")["item"]);
		_game.RunUntil(() => profile.profileBackgroundInfo == background2 && profile.profileAnimationInfo == animation2, 10, "card saved");
		Assert.False(ProfileCustomization.instance.root.gameObject.activeSelf);
		Assert.Empty(_game.server.Received("changeUserAvatar"));
		Assert.Empty(_game.server.Received("changeUserSmilePack"));
		NoErrors();
	}

	[Fact]
	public void J14_ProfileCard_ItemsBoughtForGemsThroughTheirPrices_TooFewGemsSendNothing()
	{
		Login("{'gems@count':20}");
		var frame = Open("ProfileFrame");
		// An avatar's gem price buys it.
		var avatar = Item<GUIItemViewBuyable>(frame, DB.GetItem<AvatarInfo>("avatar_2"));
		Answer("buyItem", "{profileData:{'avatar_2@isBought':true,'gems@count':10}}");
		avatar.GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewBuyableCurrencyCount>().G_Buy();
		var sent = Sent("buyItem");
		Assert.Equal("avatar_2", (string)sent["item"]);
		Assert.Equal("gems", (string)sent["currency"]);
		_game.RunUntil(() => avatar.bought, 10, "avatar_2 bought");
		_game.Idle();

		// A smile pack's price entry buys it.
		var pack = Item<GUIItemViewBuyable>(frame, DB.GetItem<SmilePackInfo>("smile_pack_2"));
		Answer("buyItem", "{profileData:{'smile_pack_2@isBought':true,'gems@count':0}}");
		pack.GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewBuyablePriceEntry>().Buy();
		Assert.Equal("smile_pack_2", (string)Sent("buyItem")["item"]);
		_game.RunUntil(() => pack.bought, 10, "smile_pack_2 bought");
		_game.Idle();

		// No gems left: a background's price offers gems for coins and sends nothing.
		Item<GUIItemViewBuyable>(frame, DB.GetItem<ProfileBackgroundInfo>("background_2")).GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewBuyableCurrencyCount>().G_Buy();
		WaitPopup("ConvertGameResourcePopup");
		_game.Run(0.5f);
		Assert.Equal(2, _game.server.Received("buyItem").Length);
		NoErrors();
	}

	// The free rewards shown: each slot taken through its view, then the popup closed by its button.
	void TakeFreeRewards(params string[] items)
	{
		WaitPopup("FreeRewardsPopup");
		var popup = Popup("FreeRewardsPopup");
		_game.Run(0.1f);
		var slots = popup.GetComponentsInChildren<GUIItemViewRewardTargetSlot>();
		Assert.Equal(items, slots.Select(v => v.rewardData.item.name).ToArray());
		foreach (var slot in slots)
		{
			slot.G_Buy();
			Assert.True(slot.bought);
		}
		Assert.True(popup.GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewRewardTarget>().canContinue);
		popup.GetComponentInChildren<GUIButtonClosePopup>().Close();
	}

	// The menu's tree after login waits for the terms, accepted here through their popup.
	void AcceptTerms()
	{
		WaitPopup("TermsOfUsePopup");
		Popup("TermsOfUsePopup").GetComponent<GUIViewTermsOfUse>().AcceptTerms();
	}

	[Fact]
	public void J15_LevelUp_PopupShowsLevelAndItsRewardsThenFreeRewards()
	{
		int earned = 0;
		Vellatix.Dirt.Actions.ActionClaimLevelUp.earnLevel += l => earned = l;
		Login("{'exp@count':150}", "levelUp", "{profileData:{'level@count':2}}");
		AcceptTerms();

		// The menu's tree claims the level, the popup shows it and what it brings.
		Assert.Equal("level", (string)Sent("levelUp")["item"]);
		WaitPopup("LevelUpPopup");
		_game.RunUntil(() => earned == 2, 10, "level 2 earned");
		var levelUp = Popup("LevelUpPopup").GetComponent<GUIViewProfileLevelUp>();
		Assert.Equal(2, levelUp.currentLevel);
		var reward = Assert.Single(levelUp.GetComponentsInChildren<GUIItemViewCustomRewardData>());
		Assert.Equal(100, reward.rewardData.count);
		Assert.Same(DB.GetItem<GameCounterInfo>("coins"), reward.rewardItem);
		levelUp.GetComponentInChildren<GUIButtonClosePopup>().Close();

		TakeFreeRewards("coins");
		_game.RunUntil(() => !AppModules.GetInstance<ProfileRewards>().rewardsPopupShowed, 10, "rewards closed");
		NoErrors();
	}

	[Fact]
	public void J16_ServerGift_MessageThenRewardsThenClaim()
	{
		Login(null, "loadServerRewards", "{rewards:[{id:'g1',type:'gift',text:'Welcome back',rewards:[{item:'coins',count:50},{item:'gems',count:5}]}]}",
			"claimServerReward", "{profileData:{'coins@count':1050,'gems@count':55}}");
		var rewards = AppModules.GetInstance<ProfileRewards>();
		var coins = DB.GetItem<GameCounterInfo>("coins");
		AcceptTerms();

		// The menu's tree asks for the server gifts: a gift's message, then its rewards, then the claim.
		Assert.Equal(Profile.instance.languageSettingInfo.text, (string)Sent("loadServerRewards")["language"]);
		WaitPopup("ServerMessagePopup");
		var message = Popup("ServerMessagePopup");
		Assert.Equal("Welcome back", message.GetComponentInChildren<UILabel>().text);
		message.GetComponentInChildren<GUIButtonClosePopup>().Close();
		TakeFreeRewards("coins", "gems");
		Assert.Equal("g1", (string)Sent("claimServerReward")["rewardId"]);
		_game.RunUntil(() => rewards.currentServerRewards.Count == 0 && coins.GetCount() == 1050, 10, "gift claimed");
		NoErrors();
	}

	// A race's reward left with no slot bought is shown again at the next login: the menu's tree shows its slots, each
	// bought through its price (5 gems, then 10): the first is bought, the second, with too few gems, offers gems and
	// sends nothing.
	[Fact]
	public void J16_RaceRewardLeftUnboughtShowsItsSlotsAtLogin_TooFewGemsSendNothing()
	{
		const string rewards = "currentRewards:[{id:'r1',target:'storyline_1',rewards:[{item:'coins',count:100,bought:BOUGHT},{item:'gems',count:2}]}]";
		Login("{'gems@count':9," + rewards.Replace("BOUGHT", "false") + "}", "buyRewardSlot", "{profileData:{'gems@count':4," + rewards.Replace("BOUGHT", "true") + "}}");
		AcceptTerms();

		WaitPopup("RewardsPopup");
		var target = Popup("RewardsPopup").GetComponentInChildren<Vellatix.Dirt.Views.GUIItemViewRewardTarget>();
		Assert.Equal("r1", ((RideRewardData)target.rewardTarget.source).id);
		_game.Run(0.1f);
		var slots = target.GetComponentsInChildren<GUIItemViewRewardTargetSlot>();
		Assert.Equal(2, slots.Length);
		var first = slots.First(v => v.slotData.slotId == 0);
		var price = first.GetComponentInChildren<GUIItemViewPaymentData>();
		Assert.Equal(5, price.priceAmount);
		price.G_Buy();
		Assert.Equal(0, (int)Sent("buyRewardSlot")["slotId"]);
		_game.RunUntil(() => first.bought, 10, "the first slot bought");
		price = slots.First(v => v != first).GetComponentInChildren<GUIItemViewPaymentData>();
		Assert.Equal(10, price.priceAmount);
		price.G_Buy();
		WaitPopup("ConvertGameResourcePopup");
		_game.Run(0.5f);
		Assert.Single(_game.server.Received("buyRewardSlot"));
		NoErrors();
	}

	// The main menu's entry of a frame.
	static GUIItemViewGameNoticeable Entry(string frame)
	{
		return GUIFrames.instance.GetCurrentFrame().transform.Find("MenuList").GetComponentsInChildren<GUIItemViewGameNoticeable>()
			.First(v => v.GetComponent<GUIItemViewFrameMenuElement>().frameInfo.name == frame);
	}

	[Fact]
	public void J49_Badges_MarketUntilSeenCasesWhileAFreeAttemptIsThere()
	{
		// The market was refreshed at login, unseen since; case_1's free attempt of the day is there.
		Login("{'level@count':2}");
		Assert.Equal(1, Entry("Market").noticesCount);
		Assert.Equal(1, Entry("Cases").noticesCount);
		// The Market shown marks its market seen.
		var market = Open("Market");
		_game.Run(0.1f);
		Assert.False(Item<GUIItemViewTargetNotice>(market, DB.GetItem<MarketInfo>("market_1")).hasNotices);
		// Coins and fuel are no bike's material: the slots are not badged.
		Assert.Equal(2, market.GetComponentsInChildren<GUIItemViewTargetNotice>().Count(n => n.item is MarketSlotInfo && !n.hasNotices));
		Object.FindObjectOfType<GUIBackFrameButton>().Back();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "MainMenu" && !GUIFrames.instance.InProcess(), 10, "main menu");
		Assert.Equal(0, Entry("Market").noticesCount);
		var cases = Open("Cases");
		var notice = cases.transform.Find("CaseNotice").GetComponent<GUIItemViewTargetNotice>();
		Assert.True(notice.hasNotices);

		// The free attempt used (the server empties the counter, refreshed in a day): no badge.
		var now = System.DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
		Answer("getFreeCase", "{rewards:[{item:'coins',count:100}],profileData:{'case_1_attempts@count':0,'case_1_attempts@refreshTime':'" + now
			+ "','case_1@currentAttempts':0,'case_1@refreshTime':'" + now + "'}}");
		cases.GetComponentInChildren<GUIItemViewCaseInfo>().GetFreeCase();
		Assert.Equal("case_1", (string)Sent("getFreeCase")["item"]);
		_game.RunUntil(() => !notice.hasNotices, 10, "the case badge gone");
		NoErrors();
	}

	[Fact]
	public void J49_Badges_NewPartAndUpgradableSlotCounted()
	{
		Login(Parts);
		var entry = Entry("BikeUpgrade");
		var notice = entry.transform.parent.GetComponentInChildren<GUIItemViewGameNoticeInfo>();
		Assert.True(entry.hasNoticeInfo);
		Assert.Equal(0, entry.noticesCount);
		Assert.Equal(0, notice.noticesCount);

		// Disassembling brings materials for the engine's slot and, here, a new part: both get a badge.
		var menu = Open("BikeMenu");
		Answer("disassembleBikePart", "{profileData:{'spark_plug@count':2,bikeParts:[" +
			"{id:'p1',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:10}]}," +
			"{id:'p9',part:'frame_common',division:'division_1',rarity:'rarity_common',level:1,stats:[{stat:'power_stat',value:7}]}]}}");
		menu.GetComponentsInChildren<GUIItemViewBikePartDataMenu>().First(v => v.partData.id == "p2").Recycle();
		Sent("disassembleBikePart");
		_game.RunUntil(() => menu.GetComponentsInChildren<GUIItemViewBikePartDataMenu>().Any(v => v.partData.id == "p9"), 10, "parts reloaded");
		var parts = menu.GetComponentsInChildren<GUIItemViewBikePartDataMenu>();
		Assert.True(parts.First(v => v.partData.id == "p9").isNew);
		Assert.False(parts.First(v => v.partData.id == "p1").isNew);

		Object.FindObjectOfType<GUIBackFrameButton>().Back();
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo().name == "MainMenu" && !GUIFrames.instance.InProcess(), 10, "main menu");
		Assert.Equal(1, Entry("BikeUpgrade").noticesCount);
		Assert.Equal(1, Entry("BikeUpgrade").transform.parent.GetComponentInChildren<GUIItemViewGameNoticeInfo>().noticesCount);
		var upgrade = Open("BikeUpgrade");
		upgrade.GetComponent<GUIViewBikeUpgrade>().UpgradePart(DB.GetItem<BikePartTypeInfo>("engine"));
		_game.Run(0.1f);
		Assert.Equal(1, Item<GUIItemViewTargetNotice>(upgrade, DB.GetItem<BikePartInfo>("bike_1_engine_2")).noticesCount);
		NoErrors();
	}

	[Fact]
	public void J50_LevelUnlocksMenu_QueuedAndAnnounced()
	{
		Login("{'exp@count':150}");
		var lockers = AppModules.GetInstance<ProfileLockers>();
		var queue = AppModules.GetInstance<UnlocksQueue>();
		var menu = DB.GetItem<GUIFrameMenuElementInfo>("market_menu");
		Assert.True(lockers.IsItemLocked(menu));
		Assert.False(queue.hasUnlocks);

		// Reaching level 2 unlocks the menu; its announcement waits in the queue.
		Answer("levelUp", "{profileData:{'level@count':2}}");
		AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("LevelUpAction"));
		_game.RunUntil(() => queue.hasUnlocks, 10, "unlock queued");
		Assert.True(lockers.IsItemUnlocked(menu));
		Assert.Same(menu, queue.GetCurrentUnlock().item);

		// The unlocks action shows it once the level-up popups are gone, and takes it off the queue.
		var popup = DB.GetItem<GUIPopupInfo>("MenuUnlockPopup");
		AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("UnlocksAction"));
		_game.RunUntil(() =>
		{
			GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("LevelUpPopup"));
			GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("FreeRewardsPopup"));
			return GUIPopups.instance.IsShowed(popup);
		}, 10, "unlock popup");
		_game.RunUntil(() => !queue.hasUnlocks, 2, "queue empty");
	}

	[Fact]
	public void J14_EmptyNameSendsDefault_SecondAtOnceRefusedWithError()
	{
		Login();
		var frame = Open("ProfileFrame");
		var stats = frame.GetComponentInChildren<GUIViewProfileStats>();
		var label = stats.GetComponentInChildren<UILabel>();
		var error = DB.GetItem<GUIPopupInfo>("ServerErrorPopup");
		// A blank name becomes the default one; one foreground command at a time: the second is
		// refused before it is sent.
		label.text = " \n";
		stats.G_ApplyUserName();
		stats.G_ApplyUserName();
		Assert.Equal(Profile.instance.defaultUserName, label.text);
		_game.RunUntil(() => GUIPopups.instance.IsShowed(error), 10, "error popup");
		GUIPopups.instance.Hide(error);
		_game.Idle();
		label.text = "Three";
		stats.G_ApplyUserName();
		Assert.Equal(Profile.instance.defaultUserName, (string)Sent("changeUserName")["userName"]);
		Assert.Equal("Three", (string)Sent("changeUserName")["userName"]);
	}
}
