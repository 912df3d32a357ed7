using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Vellatix.Purchase;
using Xunit;

/// <summary>
/// The shop jobs (J17-J25) through the booted game against the stand-in server: market, cases,
/// store purchases, game-currency purchases, shop groups, bundles, special offers, refills and
/// the daily bonus.
/// </summary>
[Collection("Game")]
public class ShopJobsTests : IDisposable
{
	readonly GameFixture _game;

	public ShopJobsTests(GameFixture game)
	{
		_game = game;
	}

	public void Dispose()
	{
		UnityPurchasing.testPurchasesPay = false;
		GameOfWhales.testOffers.Clear();
	}

	static string Ago(double seconds)
	{
		return DateTime.UtcNow.AddSeconds(-seconds).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
	}

	void Boot(string seed = "{}")
	{
		_game.Boot();
		_game.server.seed.Merge(JObject.Parse(seed));
		_game.RunUntil(() => _game.server.Received("login").Length > 0 && AppModules.GetInstance<ServerProfile>().isLoggedIn, 60, "logged in");
		_game.Run(0.5f);
		Idle();
	}

	// A sync command is refused while another runs (the loading screen keeps the player out).
	void Idle()
	{
		_game.RunUntil(() => !GameServer.instance.executedCommands.GetEnumerator().MoveNext(), 10, "no command running");
	}

	void Answer(string command, string result)
	{
		_game.server.answers[command] = JObject.Parse(result);
	}

	JObject Sent(string command, float maxSeconds = 10)
	{
		_game.RunUntil(() => _game.server.Received(command).Length > 0, maxSeconds, command + " sent");
		return _game.server.Received(command).Last();
	}

	T Frame<T>(string frame) where T : Component
	{
		var info = DB.GetItem<GUIFrameInfo>(frame);
		_game.RunUntil(() => GUIFrames.instance.IsShowed(info), 10, frame + " shown");
		return GUIFrames.instance.GetComponent(info).GetComponentInChildren<T>();
	}

	T Popup<T>(string popup) where T : Component
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		_game.RunUntil(() => GUIPopups.instance.IsShowed(info), 10, popup + " shown");
		return GUIPopups.instance.GetComponent(info).GetComponentInChildren<T>();
	}

	static RewardTargetSlot Reward(GUIItemViewRewardTarget view)
	{
		return Assert.Single(view.slots);
	}

	static int Count(string counter)
	{
		return DB.GetItem<GameCounterInfo>(counter).GetCount();
	}

	[Fact]
	public void J17_Market_BuySlotRefreshAndTimedRefresh()
	{
		// The market's hour runs out 20 s after login.
		Boot("{'market_1@startedAt': '" + Ago(3580) + "', 'market_1_slot_1@currentSlotIndex': 0}");
		AppModules.GetInstance<GameMarket>().OpenLink(DB.GetItem<MarketInfo>("market_1"));
		var frame = Frame<GUIFrame>("Market");
		GUIItemViewMarketSlotInfo slot = null;
		_game.RunUntil(() => (slot = frame.GetComponentInChildren<GUIItemViewMarketSlotInfo>()) != null, 5, "slots listed");
		Assert.Equal("market_1_slot_1", slot.slotInfo.name);
		Assert.Equal(500, slot.currentSlotData.count);
		Assert.False(slot.bought);

		Answer("buyMarketSlot", "{'profileData': {'market_1_slot_1@bought': true}}");
		slot.BuySlot();
		Assert.Equal("market_1_slot_1", (string)Sent("buyMarketSlot")["item"]);
		_game.RunUntil(() => slot.bought, 5, "slot bought");
		Assert.Empty(_game.server.Received("refreshMarketSlotsFree"));

		// The timer's end refreshes the slots for free.
		Assert.Equal("market_1", (string)Sent("refreshMarketSlotsFree", 30)["item"]);
		Idle();

		frame.GetComponentInChildren<GUIItemViewMarketInfo>().RefreshSlots();
		Assert.Equal("market_1", (string)Sent("refreshMarketSlots")["item"]);
	}

	[Fact]
	public void J18_Cases_BuyCaseShowsItsRewardsAndASlotCaseUnlocksForWhatIsLeftOfItsPrice()
	{
		// Half of the slot case's hour-long unlock is done.
		Boot("{'case_slot_1@case': 'game_case_1', 'case_slot_1@unlocking': true, 'case_slot_1@unlockStartedAt': '" + Ago(1800) + "'}");
		AppModules.GetInstance<GameCases>().OpenLink(DB.GetItem<CaseInfo>("case_1"));
		var view = Frame<GUIItemViewCaseInfo>("Cases");
		Assert.True(view.canUseAttempt);

		Answer("buyCase", "{'rewards': [{'item': 'gems', 'count': 2}]}");
		view.BuyCase();
		var sent = Sent("buyCase");
		Assert.Equal("case_1", (string)sent["item"]);
		Assert.False((bool)sent["multiple"]);
		var reward = Reward(Popup<GUIItemViewRewardTarget>("FreeRewardsPopup"));
		Assert.Equal("gems", reward.rewardData.item.name);
		Assert.Equal(2, reward.rewardData.count);
		Idle();

		var cases = AppModules.GetInstance<GameCases>();
		var slot = DB.GetItem<GameCaseSlotInfo>("case_slot_1");
		Assert.Equal(15, cases.GetSlotEntry(slot).unlockPrice.count);
		Assert.False(cases.canStartUnlockSlot);
		cases.PayAndUnlockSlot(slot);
		Assert.Equal("case_slot_1", (string)Sent("payUnlockSlot")["item"]);
	}

	[Fact]
	public void J19_StorePurchase_UnpaidOrUnvalidatedIsNotReleased()
	{
		Boot();
		var purchases = AppModules.GetInstance<GamePurchases>();
		var gems = purchases.purchaseItems.First(p => p.id == "com.example.dirt.gems_pack");
		_game.RunUntil(() => gems.inited, 10, "store products registered");

		PurchaseResult last = null;
		Action<PurchaseResult> finished = r => last = r;
		Purchases.purchaseFinished += finished;
		try
		{
			purchases.BuyIAP(gems);
			_game.RunUntil(() => last != null, 5, "purchase finished");
			Assert.Equal(PurchaseResultCode.Canceled, last.resultCode);

			// Paid, but no store key signed the receipt: not released.
			last = null;
			UnityPurchasing.testPurchasesPay = true;
			purchases.BuyIAP(gems);
			_game.RunUntil(() => last != null, 5, "purchase finished");
			Assert.Equal(PurchaseResultCode.Error, last.resultCode);
			Assert.Same(gems, last.item);
		}
		finally
		{
			Purchases.purchaseFinished -= finished;
		}
		_game.Run(1);
		Assert.Empty(_game.server.Received("releasePurchase"));
		Assert.Empty(purchases.iapRewards);
	}

	[Fact]
	public void J20_GameCurrency_BuysAnItemThenConvertsMissingGemsForAPack()
	{
		Boot("{'gems@count': 14, 'coins@count': 1000}");
		var purchases = AppModules.GetInstance<GamePurchases>();
		var avatar = DB.GetItem<AvatarInfo>("avatar_2");
		Assert.False(avatar.IsBought());
		Answer("buyItem", "{'profileData': {'avatar_2@isBought': true, 'gems@count': 4}}");
		purchases.BuyBuyableItem(avatar, DB.GetItem<GameCurrencyInfo>("gems"));
		var bought = Sent("buyItem");
		Assert.Equal("avatar_2", (string)bought["item"]);
		Assert.Equal("gems", (string)bought["currency"]);
		_game.RunUntil(() => avatar.IsBought() && !purchases.itemBuying, 5, "avatar bought");
		Idle();

		var pack = DB.GetItem<GamePurchaseGameRewardInfo>("coins_pack_for_gems");
		Assert.Null(purchases.BuyGamePurchase(pack));
		Assert.Empty(_game.server.Received("buyGamePurchase"));

		// 6 gems are missing; a gem is worth 100 coins.
		var convert = Popup<GUIViewPurchaseGetMoreResoures>("ConvertGameResourcePopup");
		Assert.Equal(6, convert.target);
		Assert.Equal(600, convert.price);
		Assert.True(convert.enoughForConvert);

		Answer("convertResource", "{'profileData': {'gems@count': 10, 'coins@count': 400}}");
		Answer("buyGamePurchase", "{'rewards': [{'item': 'coins', 'count': 1000}], 'profileData': {'gems@count': 0, 'coins@count': 1400}}");
		convert.G_Accept();
		var sent = Sent("convertResource");
		Assert.Equal("gems", (string)sent["item"]);
		Assert.Equal("coins", (string)sent["currency"]);
		Assert.Equal(600, (int)sent["price"]);

		// Once the gems are there the purchase goes on by itself.
		Assert.Equal("coins_pack_for_gems", (string)Sent("buyGamePurchase")["item"]);
		Assert.Equal(1000, Reward(Popup<GUIItemViewRewardTarget>("FreeRewardsPopup")).rewardData.count);
		Assert.Equal(1400, Count("coins"));
	}

	[Fact]
	public void J21_ShopGroups_ListTheirProducts()
	{
		Boot();
		GUIGame.ShowShopProducts(DB.GetItem<ShopProductGroupInfo>("shop_currencies"));
		var group = Popup<GUIItemViewShopProductGroupInfo>("ShopProductsPopup");
		Assert.Equal("coins_pack_for_gems", ((DBItem)Assert.Single(group.products).productData).name);

		var groups = AppModules.GetInstance<ShopProductGroups>();
		Assert.Equal("game_case_1_for_gems", ((DBItem)Assert.Single(groups.GetGroup(DB.GetItem<ShopProductGroupInfo>("shop_cases")).products).productData).name);

		// Only packs with a store product, once the store has registered them.
		var iaps = groups.GetGroup(DB.GetItem<ShopProductGroupInfo>("shop_iaps"));
		_game.RunUntil(() => iaps.products.Count > 0, 10, "store products listed");
		Assert.Equal("gems_pack", ((DBItem)Assert.Single(iaps.products).productData).name);
	}

	[Fact]
	public void J22_CheckBundles_RefreshesAnEndedContainerAndShowsTheNewBundle()
	{
		Boot("{'bundles@currentBundleStartedAt': '" + Ago(90000) + "'}");
		var container = AppModules.GetInstance<GamePurchases>().GetBundleContainerEntry(DB.GetItem<BundleContainerInfo>("bundles"));
		Assert.False(container.hasActiveBundle);
		Assert.True(container.canRefresh);

		Answer("refreshBundleContainer", "{'profileData': {'bundles@currentBundleIndex': 0, 'bundles@currentBundleStartedAt': '" + Ago(0) + "', 'bundles@bought': false}}");
		AppModules.GetInstance<AppActions>().StartAction(DB.GetItem<AppActionInfo>("CheckBundlesAction"));
		Assert.Equal("bundles", (string)Sent("refreshBundleContainer")["item"]);

		var bundle = Popup<GUIItemViewPurchaseBundleInfo>("BundlePopup");
		Assert.Equal("bundle_1", bundle.info.name);
		Assert.True(bundle.isActiveBundle);
		Assert.False(bundle.bought);
		Assert.InRange(bundle.timeLeft, 86000, 86400);
		Assert.False(container.changed);
	}

	[Fact]
	public void J23_SpecialOffer_ListedFromTheStoreAndBoughtAsItsProduct()
	{
		GameOfWhales.testOffers["com.example.dirt.gems_pack"] = new SpecialOffer { finishedAt = DateTime.UtcNow.AddHours(1), countFactor = 2f, payload = "offer" };
		Boot();
		var offers = AppModules.GetInstance<SpecialOffersManager>();
		_game.RunUntil(() => offers.discounts.Count > 0, 10, "offers listed");
		var offer = Assert.Single(offers.discounts);
		Assert.Equal("com.example.dirt.gems_pack", offer.originalPurchase.id);
		Assert.True(offer.isActive);
		Assert.Equal(2f, offer.bonus);

		PurchaseResult last = null;
		Action<PurchaseResult> finished = r => last = r;
		Purchases.purchaseFinished += finished;
		try
		{
			offers.BuySpecialOffer(offer);
			_game.RunUntil(() => last != null, 5, "purchase finished");
		}
		finally
		{
			Purchases.purchaseFinished -= finished;
		}
		Assert.Same(offer, last.item);
		Assert.Equal(PurchaseResultCode.Canceled, last.resultCode);
		Assert.Empty(_game.server.Received("releasePurchase"));
	}

	[Fact]
	public void J24_Refills_FuelGrowsAndRefillsNitroIsOfferedBeforeARide()
	{
		// 3 fuel left 21 min ago: one more every 10 min.
		Boot("{'gems@count': 50, 'fuel@count': 3, 'fuel@updatedAt': '" + Ago(1260) + "', 'nitro@count': 0, 'nitro@updatedAt': '" + Ago(0) + "'}");
		Assert.Equal(5, Count("fuel"));

		GUIPopups.instance.Show(DB.GetItem<GUIPopupInfo>("RefillFuelPopup"));
		var fuel = Popup<GUIViewRefillFuel>("RefillFuelPopup");
		Answer("refill", "{'profileData': {'fuel@count': 10, 'fuel@updatedAt': '" + Ago(0) + "', 'gems@count': 45}}");
		fuel.Refill();
		Assert.Equal("refill_fuel", (string)Sent("refill")["item"]);
		_game.RunUntil(() => Count("fuel") == 10, 5, "fuel refilled");
		Idle();

		// Without nitro the ride waits for the nitro offer.
		var level = DB.GetItem<StorylineLevelInfo>("storyline_1");
		AppModules.GetInstance<Vellatix.Dirt.Ads.AdsBeforeRideStaretd>().BeforePlay(level);
		Assert.Same(level, Popup<GUIItemViewCheckNitroBeforePlay>("RefillNitroPopup").info);
		Answer("refill", "{'profileData': {'nitro@count': 3, 'nitro@updatedAt': '" + Ago(0) + "', 'gems@count': 42}}");
		Popup<GUIViewRefillNitro>("RefillNitroPopup").Refill();
		_game.RunUntil(() => _game.server.Received("refill").Length == 2, 5, "second refill sent");
		Assert.Equal("refill_nitro", (string)_game.server.Received("refill")[1]["item"]);
		_game.RunUntil(() => Count("nitro") == 3, 5, "nitro refilled");
	}

	[Fact]
	public void J25_DailyBonus_ClaimedOncePerCooldown()
	{
		Boot("{'daily_bonus@lastUse': '" + Ago(90000) + "', 'daily_bonus@currentSlotIndex': 1,"
			+ " 'daily_bonus@slots': [{'item': 'coins', 'count': 100}, {'item': 'gems', 'count': 2}]}");
		var action = DB.GetItem<AppActionInfo>("DailyBonusAction");
		var bonus = DB.GetItem<DailyBonusInfo>("daily_bonus");
		AppModules.GetInstance<AppActions>().StartAction(action, false, new object[] { bonus });
		var view = Popup<GUIItemViewDailyBonusInfo>("DailyBonusPopup");
		Assert.False(view.hasCooldown);
		Assert.Equal("gems", view.currentSlot.rewardData.item.name);
		Assert.True(view.currentSlots[0].claimed);

		Answer("claimDailyBonus", "{'rewards': [{'item': 'gems', 'count': 2}], 'profileData': {'daily_bonus@lastUse': '" + Ago(0) + "', 'daily_bonus@currentSlotIndex': 2}}");
		view.Claim();
		Assert.Equal("daily_bonus", (string)Sent("claimDailyBonus")["item"]);
		Assert.Equal(2, Reward(Popup<GUIItemViewRewardTarget>("FreeRewardsPopup")).rewardData.count);
		_game.RunUntil(() => view.hasCooldown, 5, "cooldown started");

		// Within the cooldown the bonus is not offered again.
		GUIPopups.instance.Hide(DB.GetItem<GUIPopupInfo>("DailyBonusPopup"), ShowOptions.HideImmediate);
		_game.Run(1);
		AppModules.GetInstance<AppActions>().StartAction(action, false, new object[] { bonus });
		_game.Run(1);
		Assert.False(GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>("DailyBonusPopup")));
	}
}
