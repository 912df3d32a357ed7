/*
 * Drives the shop screens from the main menu and checks two things: what the client sends to the
 * game server, and what the views show. Each test seeds profile keys that the server returns at
 * login, then sets canned answers per command, because those answers carry the profile changes the
 * client applies. Menu must run first; Frame and Popup then open screens and let them settle, and
 * Sent waits for the nth call of a command. Purchase listens on the static purchaseFinished event
 * for the store result. Dispose resets the static test switches that some tests turn on.
 */
using System;
using Heyzap;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Vellatix.Purchase;
using Xunit;

/// <summary>
/// The shop jobs (J17-J25) from the main menu, through the views of the screens they open, against the
/// stand-in server: market, cases, store purchases, game-currency purchases, shop groups, bundles, special
/// offers, refills and the daily bonus. The server applies no rules: where a purchase's profile changes
/// matter, the test answers them as the real server would.
/// </summary>
[Collection("Game")]
public class ShopJobsTests : IDisposable
{
	/// <summary>
	/// The fixture is shared by every class in the "Game" collection, so xUnit runs these tests one
	/// at a time alongside the other classes in that collection.
	/// </summary>
	readonly GameFixture _game;

	public ShopJobsTests(GameFixture game)
	{
		_game = game;
	}

	/// <summary>
	/// xUnit disposes each test's instance after the test. These switches are static, so without
	/// this reset a later test would see paid purchases, available ads or a listed offer.
	/// </summary>
	public void Dispose()
	{
		UnityPurchasing.testPurchasesPay = false;
		HeyzapAds.testAdsAvailable = false;
		GameOfWhales.testOffers.Clear();
	}

	/// <summary>
	/// A UTC ISO-8601 time with milliseconds and a trailing Z, that many seconds before now; for
	/// example, Ago(1800) gives the time half an hour ago. Profile keys such as startedAt or
	/// updatedAt take it.
	/// </summary>
	static string Ago(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(-seconds).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
	}

	// Boots with these keys in the player's profile (the market refreshed now unless they say otherwise), to the
	// main menu.
	void Menu(string seed = "{}")
	{
		// The seed is filled after Boot and before RunUntil lets the game run. The login, which
		// completes during that wait, can then return the seeded keys.
		_game.Boot();
		// The market's start defaults to now, so its hour cannot run out mid-test and send a free
		// refresh. Merge comes after and replaces existing values, so a seed can override it, as
		// the free-refresh test does with Ago(3580).
		_game.server.seed["market_1@startedAt"] = Ago(0);
		_game.server.seed.Merge(JObject.Parse(seed));
		// The null-conditional checks are needed because ServerProfile and GUIFrames may not exist
		// yet just after boot. The wait ends only when login is done, MainMenu is the current
		// frame and no frame transition is running.
		_game.RunUntil(() => AppModules.GetInstance<ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo()?.name == "MainMenu" && !GUIFrames.instance.InProcess(), 60, "at the main menu");
		_game.Idle();
	}

	/// <summary>
	/// Keyed by command name, so a second Answer for the same command replaces the first, as J17
	/// does for its second slot. Json.NET's parser accepts the single-quoted JSON the tests write.
	/// </summary>
	void Answer(string command, string result)
	{
		_game.server.answers[command] = JObject.Parse(result);
	}

	/// <summary>
	/// count starts at 1: it waits until at least count calls of the command have arrived and
	/// returns the data of the count-th. For example, Sent("buyMarketSlot", 2) is the second slot's
	/// purchase.
	/// </summary>
	JObject Sent(string command, int count = 1)
	{
		_game.RunUntil(() => _game.server.Received(command).Length >= count, 10, command + " sent");
		return _game.server.Received(command)[count - 1];
	}

	// The hangar's menu opens the frame (as the main menu's entry does).
	GameObject Frame(string frame)
	{
		// The frame is opened through GUIGame's menu, not GUIFrames directly. The wait needs both
		// that frame current and its transition over; another 0.2 s then runs before its views are
		// read.
		var info = DB.GetItem<GUIFrameInfo>(frame);
		AppModules.GetInstance<GUIGame>().ShowMenu(info);
		_game.RunUntil(() => GUIFrames.instance.GetCurrentFrameInfo() == info && !GUIFrames.instance.InProcess(), 10, frame + " shown");
		_game.Run(0.2f);
		return GUIFrames.instance.GetCurrentFrame().gameObject;
	}

	GameObject Popup(string popup)
	{
		// Like Frame, it runs another 0.2 s after the popup is there before its screen object is
		// returned.
		var screen = _game.WaitPopup(popup);
		_game.Run(0.2f);
		return screen;
	}

	bool Showed(string popup)
	{
		// Any state other than None counts, including one still hiding. That is why tests wait for
		// !Showed after a Hide before reopening a popup.
		return GUIPopups.instance.GetState(DB.GetItem<GUIPopupInfo>(popup)) != GUIModuleState.None;
	}

	// The view of that type on the screen object's child of that name.
	static T View<T>(GameObject screen, string child) where T : Component
	{
		// Matches on the GameObject's name among every T under the screen; GetComponentsInChildren
		// also includes the screen object itself. First throws if none matches.
		return screen.GetComponentsInChildren<T>().First(v => v.name == child);
	}

	static int Count(string counter)
	{
		return DB.GetItem<GameCounterInfo>(counter).GetCount();
	}

	// The main menu's counter of that currency, whose tap offers more of it.
	GUIItemViewGameResourceInfo Currency(string currency)
	{
		// Reads the current frame, so it is only meaningful while the main menu is shown.
		return LinqReplacement.First(GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<GUIItemViewGameResourceInfo>(), c => c.counterInfo.name == currency);
	}

	// The result of the store purchase that act starts.
	PurchaseResult Purchase(Action act)
	{
		// The handler is added before act runs, so a purchase that finishes during act is still
		// caught. It is removed in finally, so a timed-out wait leaves nothing on the static event
		// for later tests; if several results arrive, the last one wins.
		PurchaseResult last = null;
		Action<PurchaseResult> finished = r => last = r;
		Purchases.purchaseFinished += finished;
		try
		{
			act();
			_game.RunUntil(() => last != null, 5, "purchase finished");
		}
		finally
		{
			Purchases.purchaseFinished -= finished;
		}
		return last;
	}

	// The reward the rewards popup shows.
	CustomRewardData Reward()
	{
		// Assert.Single fails unless the rewards popup shows exactly one slot.
		return Assert.Single(Popup("FreeRewardsPopup").GetComponentInChildren<GUIItemViewRewardTarget>().slots).rewardData;
	}

	[Fact]
	public void J17_Market_BuysTwoSlotsThroughTheirPricesAndRefreshesForGems()
	{
		// Both market slots start at index 0, with 20 gems and 300 coins for the two purchases and
		// the refresh.
		Menu("{'gems@count': 20, 'coins@count': 300, 'market_1_slot_1@currentSlotIndex': 0, 'market_1_slot_2@currentSlotIndex': 0}");
		var market = Frame("Market");
		var slots = market.GetComponentsInChildren<GUIItemViewMarketSlotInfo>();
		Assert.Equal(new[] { "market_1_slot_1", "market_1_slot_2" }, slots.Select(s => s.slotInfo.name));

		// Each slot's price button buys it: 500 coins for 5 gems, then 5 fuel for 200 coins.
		var price = slots[0].transform.parent.GetComponentInChildren<GUIItemViewPaymentData>();
		Assert.Equal(5, price.priceAmount);
		// The answer applies the purchase as a server would: 20 - 5 = 15 gems and 300 + 500 = 800
		// coins.
		Answer("buyMarketSlot", "{'profileData': {'market_1_slot_1@bought': true, 'gems@count': 15, 'coins@count': 800}}");
		price.G_Buy();
		Assert.Equal("market_1_slot_1", (string)Sent("buyMarketSlot")["item"]);
		_game.RunUntil(() => slots[0].bought, 5, "slot 1 bought");
		_game.Idle();

		price = slots[1].transform.parent.GetComponentInChildren<GUIItemViewPaymentData>();
		Assert.Same(DB.GetItem<GameCurrencyInfo>("coins"), price.currency);
		// 800 coins - 200 = 600 coins; gems stay at 15.
		Answer("buyMarketSlot", "{'profileData': {'market_1_slot_2@bought': true, 'coins@count': 600}}");
		price.G_Buy();
		Assert.Equal("market_1_slot_2", (string)Sent("buyMarketSlot", 2)["item"]);
		_game.RunUntil(() => slots[1].bought, 5, "slot 2 bought");
		_game.Idle();

		// A paid refresh: 10 of the 15 gems.
		var refresh = View<GUIItemViewPaymentData>(market, "Refresh");
		// 10 of the 15 held gems is affordable, so the refresh is sent directly. With 7 gems, the
		// price-buttons test gets the conversion popup instead.
		Assert.Equal(10, refresh.priceAmount);
		refresh.G_Buy();
		Assert.Equal("market_1", (string)Sent("refreshMarketSlots")["item"]);
		// A paid refresh sends refreshMarketSlots, never the free variant.
		Assert.Empty(_game.server.Received("refreshMarketSlotsFree"));
	}

	[Fact]
	public void J18_Cases_BuysTheShownCaseOpensOneForAnAdAndUnlocksASlotCase()
	{
		// Half of the slot case's hour-long unlock is done.
		Menu("{'coins@count': 600, 'gems@count': 20, 'case_slot_1@case': 'game_case_1', 'case_slot_1@unlocking': true, 'case_slot_1@unlockStartedAt': '" + Ago(1800) + "'}");
		var cases = Frame("Cases");
		var view = View<GUIItemViewCaseInfo>(cases, "Case");
		Assert.Equal("case_1", view.caseInfo.name);

		// multiple is false because one case is bought. The 2 gems in the answer are what the
		// rewards popup must show.
		Answer("buyCase", "{'rewards': [{'item': 'gems', 'count': 2}]}");
		View<GUIItemViewPaymentData>(cases, "Price").G_Buy();
		var sent = Sent("buyCase");
		Assert.Equal("case_1", (string)sent["item"]);
		Assert.False((bool)sent["multiple"]);
		Assert.Equal("gems", Reward().item.name);
		_game.Idle();

		// The case's ad, once the network has one.
		HeyzapAds.testAdsAvailable = true;
		// Fetch runs after the switch is set, so the fetch finds an ad and the ad target can be
		// used.
		HZIncentivizedAd.Fetch();
		Assert.True(View<GUIItemViewAdsTargetInfo>(cases, "Ads").canUse);
		Answer("claimAdsReward", "{'rewards': [{'item': 'coins', 'count': 100}]}");
		view.GetAdsCase();
		Assert.Equal("case_1", (string)Sent("claimAdsReward")["item"]);
		// Reward() is read again every frame until the shown reward is the ad's 100 coins rather
		// than the earlier 2 gems.
		_game.RunUntil(() => Reward().count == 100, 5, "the ad case's reward shown");
		_game.Idle();

		// The slot case opens now for what is left of its price.
		var slot = Assert.Single(cases.GetComponentsInChildren<GUIItemViewGameCaseSlotInfo>());
		Assert.Equal("game_case_1", cases.GetComponentsInChildren<GUIItemViewGameCaseInfo>()[0].info.name);
		var unlock = slot.transform.parent.GetComponentInChildren<GUIItemViewPaymentData>();
		// 15 gems is the price asked for the half hour left of the slot's unlock, seeded 1800 s
		// ago.
		Assert.Equal(15, unlock.priceAmount);
		unlock.G_Buy();
		Assert.Equal("case_slot_1", (string)Sent("payUnlockSlot")["item"]);
	}

	[Fact]
	public void J19_Store_ThePacksAndTheBundleAreBoughtThroughTheStoreAndNeverReleasedUnpaid()
	{
		// Bundle index 0 started now keeps bundle_1 active, so the store lists it before the gems
		// pack.
		Menu("{'bundles@currentBundleIndex': 0, 'bundles@currentBundleStartedAt': '" + Ago(0) + "'}");
		Currency("gems").ShowPurchases();
		var store = Popup("PurchaseGemsPopup");
		var state = store.GetComponent<GUIViewPurchases>();
		_game.RunUntil(() => state.isInited, 10, "the store ready");
		var products = store.GetComponentsInChildren<GUIItemViewPurchaseItemEntry>();
		Assert.Equal(new[] { "bundle_1", "gems_pack" }, LinqReplacement.Select(products, p => p.rewardTarget.name));
		// Buying before the product is registered with the store would not reach the store, so the
		// test waits for it first.
		_game.RunUntil(() => products[1].inited, 10, "the products registered");

		// The store answers unpaid: nothing to release.
		var result = Purchase(products[1].G_Buy);
		// testPurchasesPay is off here (Dispose resets it), so the store reports the purchase as
		// canceled.
		Assert.Equal(PurchaseResultCode.Canceled, result.resultCode);
		Assert.Equal("com.example.dirt.gems_pack", result.item.key);

		// Paid, but no store key signed the receipt: not released either.
		UnityPurchasing.testPurchasesPay = true;
		result = Purchase(products[0].G_Buy);
		Assert.Equal(PurchaseResultCode.Error, result.resultCode);
		Assert.Equal("com.example.dirt.bundle_1", result.item.key);
		// One second runs so that any release attempt would have reached the server before the
		// checks.
		_game.Run(1);
		Assert.False(state.isBusy);
		Assert.Empty(_game.server.Received("releasePurchase"));
		Assert.Empty(AppModules.GetInstance<GamePurchases>().iapRewards);
	}

	[Fact]
	public void J20_GameCurrency_ConvertsTheMissingGemsForACoinPackThenGemsForCoins()
	{
		// 4 gems against the coin pack's 10-gem price leaves 6 missing.
		Menu("{'gems@count': 4, 'coins@count': 1000}");
		Currency("coins").ShowPurchases();
		var shop = Popup("PurchaseCoinsPopup");
		var pack = Assert.Single(shop.GetComponentsInChildren<GUIItemViewGamePurchaseInfo>());
		Assert.Equal("coins_pack", pack.targetItem.name);

		// 10 gems, 4 held: the 6 missing gems are offered for 600 coins, over the shop.
		pack.G_Buy();
		var convert = Popup("ConvertGameResourcePopup").GetComponentInChildren<GUIViewPurchaseGetMoreResoures>();
		Assert.True(Showed("PurchaseCoinsPopup"));
		// 6 missing gems at 100 coins each gives the 600-coin conversion price.
		Assert.Equal(6, convert.target);
		Assert.Equal(600, convert.price);
		Assert.Empty(_game.server.Received("buyGamePurchase"));

		// The answers chain the balances: the conversion gives 4 + 6 = 10 gems and 1000 - 600 =
		// 400 coins; the pack then spends all 10 gems and gives 400 + 1000 = 1400 coins.
		Answer("convertResource", "{'profileData': {'gems@count': 10, 'coins@count': 400}}");
		Answer("buyGamePurchase", "{'rewards': [{'item': 'coins', 'count': 1000}], 'profileData': {'gems@count': 0, 'coins@count': 1400}}");
		// The shop shows the conversion running until the server answers.
		_game.server.hold.Add("convertResource");
		convert.G_Accept();
		var sent = Sent("convertResource");
		var converting = shop.GetComponent<GUIViewGamePurchases>();
		Assert.True(converting.resourceConverting);
		Assert.False(converting.itemBuying);
		_game.server.Release("convertResource");
		Assert.Equal("gems", (string)sent["item"]);
		Assert.Equal("coins", (string)sent["currency"]);
		Assert.Equal(600, (int)sent["price"]);
		// With the gems there the purchase goes on.
		Assert.Equal("coins_pack_for_gems", (string)Sent("buyGamePurchase")["item"]);
		Assert.Equal(1000, Reward().count);
		Assert.False(Showed("ConvertGameResourcePopup"));
		_game.Idle();

		// The gems shop trades coins for gems along its slider: all 1400 coins for 14 gems.
		Currency("gems").ShowPurchases();
		var slider = View<GUIViewPurchaseConvertResource>(Popup("PurchaseGemsPopup"), "Convert");
		// A slider at 1 means the whole balance: 1400 coins at 100 a gem gives 14 gems.
		slider.GetComponentInChildren<UIProgressBar>().value = 1;
		slider.G_SliderChanged();
		Assert.Equal(14, slider.targetCount);
		slider.G_Buy();
		sent = Sent("convertResource", 2);
		Assert.Equal("gems", (string)sent["item"]);
		Assert.Equal(1400, (int)sent["price"]);
	}

	[Fact]
	public void J21_ShopGroups_ListTheirProductsAndBuyOne()
	{
		Menu("{'gems@count': 50}");
		Currency("gems").ShowPurchases();
		var groups = Popup("PurchaseGemsPopup").GetComponentsInChildren<GUIItemViewShopProductGroupInfo>();
		// The groups appear in this order, so groups[0] is cases and groups[2] is the store packs.
		Assert.Equal(new[] { "shop_cases", "shop_currencies", "shop_iaps" }, LinqReplacement.Select(groups, g => g.info.name));

		groups[0].ShowProducts();
		// The predicate skips entries with no game purchase; exactly one entry has one.
		var purchase = Assert.Single(Popup("ShopProductsPopup").GetComponentsInChildren<GUIItemViewGamePurchaseInfo>(), p => p.purchase != null);
		Assert.Equal("game_case_1", purchase.targetItem.name);
		Answer("buyGamePurchase", "{'rewards': [{'item': 'coins', 'count': 60}]}");
		purchase.G_Buy();
		Assert.Equal("game_case_1_for_gems", (string)Sent("buyGamePurchase")["item"]);
		_game.Idle();
		// The products popup must be fully gone before the next group opens it again, so that
		// Popup returns the new contents.
		GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("ShopProductsPopup"));
		_game.RunUntil(() => !Showed("ShopProductsPopup"), 5, "the products closed");

		// The store's packs, once the store has registered them, with their store button.
		groups[2].ShowProducts();
		// Store entries get their entry only after the store registers them, so the popup's
		// children are re-read each frame.
		_game.RunUntil(() => LinqReplacement.Any(Popup("ShopProductsPopup").GetComponentsInChildren<GUIItemViewPurchaseItemEntry>(), e => e.entry != null), 10, "the store packs listed");
		var store = Assert.Single(Popup("ShopProductsPopup").GetComponentsInChildren<GUIItemViewPurchaseItemEntry>(), e => e.entry != null);
		Assert.Equal("gems_pack", store.rewardTarget.name);
	}

	[Fact]
	public void J22_Bundles_TheNewBundleIsShownWithItsRewardsAndBoughtThroughTheStore()
	{
		// A start 90000 s ago is over a day old, so the bundle check asks the server for a new
		// one.
		Menu("{'bundles@currentBundleStartedAt': '" + Ago(90000) + "'}");
		// The tree as the data holds it (the main menu starts it).
		Answer("refreshBundleContainer", "{'profileData': {'bundles@currentBundleIndex': 0, 'bundles@currentBundleStartedAt': '" + Ago(0) + "', 'bundles@bought': false}}");
		AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("CheckBundlesAction"));
		Assert.Equal("bundles", (string)Sent("refreshBundleContainer")["item"]);

		var popup = Popup("BundlePopup");
		var bundle = View<GUIItemViewPurchaseBundleInfo>(popup, "Bundle");
		Assert.Equal("bundle_1", bundle.info.name);
		Assert.False(bundle.bought);
		// The answer restarts the bundle now, so about a day (86400 s) is left; the range allows
		// for seconds passing.
		Assert.InRange(View<GUIItemViewBundleContainerInfo>(popup, "Container").timeLeft, 86000, 86400);
		Assert.Equal(new[] { "gems", "coins" }, LinqReplacement.Select(popup.GetComponentsInChildren<GUIItemViewCustomRewardData>(), r => r.rewardItem.name));

		var store = View<GUIItemViewPurchaseItemEntry>(popup, "Store");
		_game.RunUntil(() => store.inited, 10, "the bundle's product registered");
		// Without paid test purchases, the bundle's store purchase ends canceled.
		Assert.Equal(PurchaseResultCode.Canceled, Purchase(store.G_Buy).resultCode);
		View<GUIButtonClosePopup>(popup, "Close").Close();
		_game.RunUntil(() => !Showed("BundlePopup"), 5, "the bundle popup closed");

		// The gems shop lists the bundle too, and opens its details.
		Currency("gems").ShowPurchases();
		Assert.Single(Popup("PurchaseGemsPopup").GetComponentsInChildren<GUIItemViewPurchaseBundleInfo>()).ShowDetails();
		Assert.Equal("bundle_1", View<GUIItemViewPurchaseBundleInfo>(Popup("BundlePopup"), "Bundle").info.name);
		Assert.Empty(_game.server.Received("releasePurchase"));
	}

	[Fact]
	public void J23_SpecialOffer_ShownOnItsPackAndBoughtAsTheOriginalProduct()
	{
		// The offer is set before boot so it is there when the store loads. A countFactor of 2 is
		// shown as a 100 percent bonus.
		GameOfWhales.testOffers["com.example.dirt.gems_pack"] = new SpecialOffer { finishedAt = DateTime.UtcNow.AddHours(1), countFactor = 2f, payload = "offer" };
		Menu();
		Currency("gems").ShowPurchases();
		var store = Popup("PurchaseGemsPopup");
		_game.RunUntil(() => store.GetComponent<GUIViewSpecialOffers>().hasActiveOffers, 10, "the offer listed");
		var offer = Assert.Single(store.GetComponentsInChildren<GUIItemViewSpecialOfferDiscountEntry>(), o => o.entry != null);
		Assert.Equal("com.example.dirt.gems_pack", offer.originalPurchase.id);
		Assert.Equal(100, offer.bonusPercent);

		var result = Purchase(offer.G_Buy);
		// The result carries the offer's own entry, while originalPurchase names the pack.
		Assert.Same(offer.entry, result.item);
		Assert.Equal(PurchaseResultCode.Canceled, result.resultCode);
		Assert.Empty(_game.server.Received("releasePurchase"));
	}

	[Fact]
	public void J24_Refills_FuelAndNitroFromTheirCounters()
	{
		// 3 fuel left 21 min ago: one more every 10 min.
		Menu("{'gems@count': 50, 'fuel@count': 3, 'fuel@updatedAt': '" + Ago(1260) + "', 'nitro@count': 0, 'nitro@updatedAt': '" + Ago(0) + "'}");
		Currency("fuel").ShowPurchases();
		var popup = Popup("RefillFuelPopup");
		var fuel = View<GUIItemViewGameResourceInfoTimed>(popup, "Fuel");
		// 1260 s at one fuel per 600 s adds 2 whole units to the 3 seeded: 5.
		Assert.Equal(5, fuel.count);
		Assert.False(fuel.isFull);
		// The refill answer fills fuel to 10 and takes 5 gems: 50 - 5 = 45.
		Answer("refill", "{'profileData': {'fuel@count': 10, 'fuel@updatedAt': '" + Ago(0) + "', 'gems@count': 45}}");
		View<GUIItemViewPriceable>(popup, "Price").G_Buy();
		Assert.Equal("refill_fuel", (string)Sent("refill")["item"]);
		_game.RunUntil(() => fuel.isFull, 5, "fuel refilled");
		_game.Idle();

		Currency("nitro").ShowPurchases();
		var price = View<GUIItemViewPriceable>(Popup("RefillNitroPopup"), "Price");
		Assert.Equal(3, price.price);
		// Nitro's refill costs 3 gems: 45 - 3 = 42.
		Answer("refill", "{'profileData': {'nitro@count': 3, 'nitro@updatedAt': '" + Ago(0) + "', 'gems@count': 42}}");
		price.G_Buy();
		Assert.Equal("refill_nitro", (string)Sent("refill", 2)["item"]);
		_game.RunUntil(() => Count("nitro") == 3, 5, "nitro refilled");
	}

	[Fact]
	public void J25_DailyBonus_ShowsItsSlotsClaimsTheDayAndTheAdBonusOncePerCooldown()
	{
		// A last use 90000 s ago is past any day-long cooldown. Index 1 makes the first slot
		// claimed and the second current.
		Menu("{'daily_bonus@lastUse': '" + Ago(90000) + "', 'daily_bonus@currentSlotIndex': 1,"
			+ " 'daily_bonus@slots': [{'item': 'coins', 'count': 100}, {'item': 'gems', 'count': 2}]}");
		// The tree as the data holds it (the main menu starts it).
		var action = DB.GetItem<AppActionInfo>("DailyBonusAction");
		AppModules.GetInstance<AppActions>().StartAction(action);
		var popup = Popup("DailyBonusPopup");
		var bonus = View<GUIItemViewDailyBonusInfo>(popup, "Bonus");
		Assert.False(bonus.hasCooldown);
		Assert.True(bonus.hasBonusCurrency);
		var slots = popup.GetComponentsInChildren<GUIItemViewDailyBonusSlotEntry>();
		Assert.Equal(2, slots.Length);
		Assert.True(slots[0].claimed);
		Assert.True(slots[1].isCurrent);
		Assert.Equal(new[] { "coins", "gems" }, LinqReplacement.Select(popup.GetComponentsInChildren<GUIItemViewCustomRewardData>(), r => r.rewardItem.name));

		// The answer moves the current slot to 2 and sets the last use to now, which starts the
		// cooldown.
		Answer("claimDailyBonus", "{'rewards': [{'item': 'gems', 'count': 2}], 'profileData': {'daily_bonus@lastUse': '" + Ago(0) + "', 'daily_bonus@currentSlotIndex': 2}}");
		bonus.Claim();
		Assert.Equal("daily_bonus", (string)Sent("claimDailyBonus")["item"]);
		Assert.Equal(2, Reward().count);
		_game.RunUntil(() => bonus.hasCooldown, 5, "cooldown started");
		_game.Idle();

		// The ad bonus, once the network has an ad.
		HeyzapAds.testAdsAvailable = true;
		HZIncentivizedAd.Fetch();
		Assert.True(View<GUIItemViewAdsTargetInfo>(popup, "Ads").canUse);
		// No answer is set for claimAdsReward here; the test checks only that the claim is sent
		// with the daily bonus item.
		bonus.UseAdsBonus();
		Assert.Equal("daily_bonus", (string)Sent("claimAdsReward")["item"]);

		// Within the cooldown the bonus is not offered again.
		GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("DailyBonusPopup"), ShowOptions.HideImmediate);
		_game.Run(1);
		// Starting the action again right after the claim must not reopen the popup; one second
		// runs so the action can decide.
		AppModules.GetInstance<AppActions>().StartAction(action);
		_game.Run(1);
		Assert.False(Showed("DailyBonusPopup"));
	}

	[Fact]
	public void PriceButtons_TooFewOfTheCurrency_OfferItAndSendNothing()
	{
		Menu("{'gems@count': 7, 'coins@count': 100}");
		// A paid market refresh: 10 gems, 7 held. Gems are converted from coins.
		View<GUIItemViewPaymentData>(Frame("Market"), "Refresh").G_Buy();
		var convert = Popup("ConvertGameResourcePopup");
		// 10 gems needed with 7 held leaves 3 to convert.
		Assert.Equal(3, convert.GetComponentInChildren<GUIViewPurchaseGetMoreResoures>().target);
		View<GUIButtonClosePopup>(convert, "Close").Close();

		// A case: 250 coins, 100 held. Coins are bought.
		View<GUIItemViewPaymentData>(Frame("Cases"), "Price").G_Buy();
		// 250 coins with 100 held opens the coins shop rather than a conversion.
		Popup("PurchaseCoinsPopup");
		_game.Run(1);
		// Neither price button sent anything, because each stopped at the offer of more currency.
		Assert.Empty(_game.server.Received("refreshMarketSlots"));
		Assert.Empty(_game.server.Received("buyCase"));
	}

	[Fact]
	public void Refill_TooFewGems_TheConvertPopupShowsOverTheRefillPopupBackClosesItAndTheRefillFollows()
	{
		Menu("{'gems@count': 2, 'coins@count': 1000, 'fuel@count': 0, 'fuel@updatedAt': '" + Ago(0) + "'}");
		Currency("fuel").ShowPurchases();
		View<GUIItemViewPriceable>(Popup("RefillFuelPopup"), "Price").G_Buy();
		var convert = Popup("ConvertGameResourcePopup").GetComponentInChildren<GUIViewPurchaseGetMoreResoures>();
		Assert.True(Showed("RefillFuelPopup"));
		// 3 gems are missing, so the refill's gem price is 5.
		Assert.Equal(3, convert.target);
		Assert.Empty(_game.server.Received("refill"));
		// Back closes the popup on top, the conversion, and keeps the refill.
		UnityEngine.Object.FindObjectOfType<GUIBackFrameButton>().Back();
		_game.RunUntil(() => !Showed("ConvertGameResourcePopup"), 5, "the conversion closed");
		Assert.True(Showed("RefillFuelPopup"));
		View<GUIItemViewPriceable>(Popup("RefillFuelPopup"), "Price").G_Buy();
		convert = Popup("ConvertGameResourcePopup").GetComponentInChildren<GUIViewPurchaseGetMoreResoures>();

		// 3 gems at 100 coins each: 1000 - 300 = 700 coins left and 2 + 3 = 5 gems.
		Answer("convertResource", "{'profileData': {'gems@count': 5, 'coins@count': 700}}");
		convert.G_Accept();
		Assert.Equal(300, (int)Sent("convertResource")["price"]);
		// The refill is sent after the conversion is answered, with no second tap on its price.
		Assert.Equal("refill_fuel", (string)Sent("refill")["item"]);
	}

	[Fact]
	public void Market_WhenItsHourRunsOutTheSlotsRefreshForFree()
	{
		// The market's hour runs out 20 s after login.
		Menu("{'market_1@startedAt': '" + Ago(3580) + "'}");
		var market = View<GUIItemViewMarketInfo>(Frame("Market"), "Market");
		// A start 3580 s ago against the market's hour leaves about 20 s.
		Assert.InRange(market.timeLeft, 1, 20);
		Assert.Empty(_game.server.Received("refreshMarketSlotsFree"));
		// The 30 s limit is longer than the 20 s left, so the hour runs out inside the wait.
		_game.RunUntil(() => _game.server.Received("refreshMarketSlotsFree").Length > 0, 30, "the free refresh");
		Assert.Equal("market_1", (string)_game.server.Received("refreshMarketSlotsFree")[0]["item"]);
		Assert.Empty(_game.server.Received("refreshMarketSlots"));
	}
}
