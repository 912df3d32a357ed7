using System;
using Enumerable = System.Linq.Enumerable;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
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

	// Opens the popup over the frame, closes it by its Close child, opens it again and closes it by back; the tab's
	// marker (if any) is on while it is shown and off once it is closed.
	void ClosesByButtonAndBack(string frame, string popup, Action open, GameObject marker = null)
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		foreach (var byButton in new[] { true, false })
		{
			open();
			var form = _game.WaitPopup(popup);
			Assert.True(marker?.activeSelf ?? true);
			if (byButton)
				form.transform.Find("Close").GetComponent<GUIButtonClosePopup>().Close();
			else
				Back().Back();
			_game.RunUntil(() => GUIPopups.instance.IsHided(info), 5, popup + " closed");
			WaitFrame(frame);
			Assert.False(marker?.activeSelf ?? false);
		}
	}

	[Fact]
	public void PopupsCloseByTheirButtonAndByBackOverTheirScreen()
	{
		// The player starts with the day's bundle, which the gems shop lists.
		_game.Boot();
		_game.server.seed.Merge(JObject.Parse("{'bundles@currentBundleIndex': 0, 'bundles@currentBundleStartedAt': '" + DateTime.UtcNow.ToString("o") + "'}"));
		_game.BootToMenu(keepData: true, keepServer: true);
		var socials = GUIFrames.instance.GetCurrentFrame().transform.Find("Popups/Socials").GetComponent<GUIPopupMenuButton>();
		ClosesByButtonAndBack("MainMenu", "SocialsPopup", socials.G_Show, socials.transform.Find("Active").gameObject);

		// A popup over a popup: back closes the top one only (the bundle over the gems shop).
		var gems = DB.GetItem<GUIPopupInfo>("PurchaseGemsPopup");
		Enumerable.First(GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<GUIItemViewGameResourceInfo>(), c => c.counterInfo.name == "gems").ShowPurchases();
		var bundle = _game.WaitPopup("PurchaseGemsPopup").GetComponentInChildren<GUIItemViewPurchaseBundleInfo>();
		ClosesByButtonAndBack("MainMenu", "BundlePopup", bundle.ShowDetails);
		Assert.True(GUIPopups.instance.IsShowed(gems));
		Back().Back();
		_game.RunUntil(() => GUIPopups.instance.IsHided(gems), 5, "the gems shop closed");

		GUIFrames.instance.GetCurrentFrame().transform.Find("Map").gameObject.SendMessage("OnClick");
		WaitFrame("Map");
		_game.Run(0.1f);
		var level = Enumerable.First(GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<GUIItemViewPlayableInfo>(), l => (l.item as DBItem)?.name == "storyline_1");
		ClosesByButtonAndBack("Map", "StartLevelPopup", level.OpenLink);
	}

	[Fact]
	public void BackOverTheConversionOverTheShopProductsClosesTheConversionThenTheCoinShopItOpens()
	{
		// A case for 20 gems, 5 held: the 15 missing gems cost 1500 coins, 100 held.
		_game.Boot();
		_game.server.seed.Merge(JObject.Parse("{'gems@count': 5, 'coins@count': 100}"));
		_game.BootToMenu(keepData: true, keepServer: true);
		Enumerable.First(GUIFrames.instance.GetCurrentFrame().GetComponentsInChildren<GUIItemViewGameResourceInfo>(), c => c.counterInfo.name == "gems").ShowPurchases();
		Enumerable.First(_game.WaitPopup("PurchaseGemsPopup").GetComponentsInChildren<GUIItemViewShopProductGroupInfo>(), g => g.info.name == "shop_cases").ShowProducts();
		var products = _game.WaitPopup("ShopProductsPopup");
		_game.Run(0.2f);
		var purchase = Enumerable.Single(products.GetComponentsInChildren<GUIItemViewGamePurchaseInfo>(), p => p.purchase != null);
		var shown = new[] { "PurchaseGemsPopup", "ShopProductsPopup" };
		foreach (var top in new[] { "ConvertGameResourcePopup", "PurchaseCoinsPopup" })
		{
			purchase.G_Buy();
			var convert = _game.WaitPopup("ConvertGameResourcePopup").GetComponentInChildren<GUIViewPurchaseGetMoreResoures>();
			if (top == "PurchaseCoinsPopup")
			{
				convert.G_Accept();
				_game.WaitPopup(top);
			}
			Back().Back();
			_game.RunUntil(() => GUIPopups.instance.IsHided(DB.GetItem<GUIPopupInfo>(top)), 5, top + " closed");
			_game.Run(0.5f);
			Assert.All(shown, p => Assert.True(GUIPopups.instance.IsShowed(DB.GetItem<GUIPopupInfo>(p)), p));
		}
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
