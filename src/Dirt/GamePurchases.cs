using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;
using Vellatix.Purchase;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	/// <summary>
	/// The game's shop: real-money products through the store (Purchases) released on the server,
	/// items and packs bought with game currency, currency conversion, fuel and nitro refills and
	/// the bundles' state. What a purchase grants comes back from the server.
	/// </summary>
	public class GamePurchases : MonoBehaviour, IProfileLoader
	{
		public static event Action itemsRegistrationCompleted;
		public static event Action<PurchaseResult> purchaseSucceed;
		public static event Action<DBItem> iapTargetBought;
		public static event Action<PaymentData> cantReleasePrice;
		public static event Action<IBuyable> startItemBuy;
		public static event Action<IBuyable> itemBuyFailed;
		public static event Action<IBuyable> itemBought;
		public static event Action startConvertGameResource;
		public static event Action convertGameResourceFaield;
		public static event Action convertGameResourceSucceed;

		[SerializeField]
		PurchaseItemEntry[] _purchaseItems = new PurchaseItemEntry[0];

		public GameServerCommandInfo buyItemCommand;
		public GameServerCommandInfo buyGamePurchaseCommand;
		public GameServerCommandInfo convertResourceCommand;
		public GameServerCommandInfo refillCommand;
		public GameServerCommandInfo refreshBundleContainerCommand;

		public GamePriceInfo refillFuelPrice;
		public GamePriceInfo refillNitroPrice;

		readonly Dictionary<IBuyable, BuyableEntry> _buyables = new Dictionary<IBuyable, BuyableEntry>();
		readonly Dictionary<BundleContainerInfo, BundleContainerEntry> _containers = new Dictionary<BundleContainerInfo, BundleContainerEntry>();
		readonly Dictionary<PurchaseBundleInfo, PurchaseBundleEntry> _bundles = new Dictionary<PurchaseBundleInfo, PurchaseBundleEntry>();
		readonly Queue<RewardTarget> _iapRewards = new Queue<RewardTarget>();
		ServerProfileData _data;

		public IList<PurchaseItemEntry> purchaseItems
		{
			get { return _purchaseItems; }
		}

		/// <summary>
		/// Rewards of released store purchases, waiting to be shown.
		/// </summary>
		public Queue<RewardTarget> iapRewards
		{
			get { return _iapRewards; }
		}

		public bool itemBuying { get; private set; }
		public bool resourceConverting { get; private set; }

		GamePlatformPurchases platform
		{
			get { return GetComponentInChildren<GamePlatformPurchases>(); }
		}

		#region MonoBehaviour

		void Awake()
		{
			foreach (var info in DB.GetItems<BundleContainerInfo>())
				_containers.Add(info, new BundleContainerEntry(info));
			foreach (var info in DB.GetItems<PurchaseBundleInfo>())
				_bundles.Add(info, new PurchaseBundleEntry(info));
		}

		void OnEnable()
		{
			Purchases.inited += OnPurchasesInited;
			Purchases.purchaseFinished += OnPurchaseFinished;
		}

		void OnDisable()
		{
			Purchases.inited -= OnPurchasesInited;
			Purchases.purchaseFinished -= OnPurchaseFinished;
		}

		void Start()
		{
			if (Purchases.instance != null && Purchases.instance.isInited)
				OnPurchasesInited();
		}

		#endregion

		#region IProfileLoader

		string IProfileLoader.name { get { return name; } }

		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			_data = data;
			foreach (var entry in _buyables.Values)
				entry.Reload(data);
			foreach (var item in DB.GetItems())
			{
				var buyable = item as IBuyable;
				if (buyable != null)
					GetBuyableEntry(buyable);
			}
			foreach (var entry in _containers.Values)
				entry.Reload(data);
			foreach (var entry in _bundles.Values)
				entry.Reload(data);
		}

		#endregion

		#region Entries

		public BuyableEntry GetBuyableEntry(IBuyable item)
		{
			BuyableEntry entry;
			if (!_buyables.TryGetValue(item, out entry))
			{
				entry = new BuyableEntry(item);
				if (_data != null)
					entry.Reload(_data);
				_buyables.Add(item, entry);
			}
			return entry;
		}

		public bool IsItemBought(IBuyable item)
		{
			return GetBuyableEntry(item).bought;
		}

		public BundleContainerEntry GetBundleContainerEntry(BundleContainerInfo container)
		{
			return _containers.GetValue(container);
		}

		public PurchaseBundleEntry GetBundleEntry(PurchaseBundleInfo bundle)
		{
			return _bundles.GetValue(bundle);
		}

		/// <summary>
		/// The store product that grants the item, or null.
		/// </summary>
		public PurchaseItemEntry GetTargetPurchase(DBItem target)
		{
			foreach (var entry in _purchaseItems)
			{
				if (entry.rewardTarget == target)
					return entry;
			}
			return null;
		}

		#endregion

		#region Real money

		/// <summary>
		/// Registers the products with the store once it is ready; prices come from the platform.
		/// </summary>
		void OnPurchasesInited()
		{
			StartCoroutine(C_RegisterItems());
		}

		IEnumerator C_RegisterItems()
		{
			var purchases = Purchases.instance;
			yield return purchases.RegisterPurchases(_purchaseItems);

			foreach (var entry in _purchaseItems)
			{
				var info = purchases.GetItemInfo(entry.id);
				entry.inited = info != null && info.available;
				entry.priceTitle = purchases.GetPurchasePriceTitle(info);
			}

			var platformPurchases = platform;
			if (platformPurchases != null)
				platformPurchases.InitPurchaseItems(_purchaseItems);

			itemsRegistrationCompleted.SafeInvoke();
		}

		public Coroutine BuyIAP(IPurchase item)
		{
			return BuyIAP(item, null);
		}

		/// <summary>
		/// Starts a store purchase; a paid one is released on the server when the store reports it.
		/// </summary>
		public Coroutine BuyIAP(IPurchase item, string payload)
		{
			return Purchases.instance.Purchase(item, payload);
		}

		void OnPurchaseFinished(PurchaseResult result)
		{
			if (result.isSucceed)
				StartCoroutine(C_ReleasePurchase(result));
		}

		/// <summary>
		/// Sends the store's proof of payment to the server; the transaction is closed only once the
		/// server has granted the reward, so an interrupted grant comes back from the store.
		/// </summary>
		IEnumerator C_ReleasePurchase(PurchaseResult result)
		{
			var platformPurchases = platform;
			if (platformPurchases == null)
			{
				Debug.LogError("No platform purchases to release " + result.item);
				yield break;
			}

			var command = GameServer.instance.CreateCommand(platformPurchases.releasePurchaseCommand);
			command.data.Set("item", result.item.key);
			command.data.Set("payload", result.payload ?? string.Empty);
			yield return StartCoroutine(platformPurchases.C_InitPurchaseCommand(command, result));
			yield return command.start();

			if (!command.GetResultFlag())
				yield break;

			yield return Purchases.instance.CompleteTransaction(result.item, result.platformResult);

			_iapRewards.Enqueue(AppModules.GetInstance<ProfileRewards>().CreateFreeRewardTarget(command));
			purchaseSucceed.SafeInvoke(result);

			var entry = result.item as PurchaseItemEntry;
			var discount = result.item as SpecialOfferDiscountEntry;
			if (discount != null)
				entry = discount.originalPurchase;
			if (entry != null)
				iapTargetBought.SafeInvoke(entry.rewardTarget);
		}

		#endregion

		#region Game currency

		/// <summary>
		/// Tells that a price cannot be paid and offers the player a way to get the currency;
		/// release runs once it can.
		/// </summary>
		public void CantReleasePrice(PaymentData price, Action release)
		{
			cantReleasePrice.SafeInvoke(price);
			GUIGame.ShowPriceData(price, release);
		}

		/// <summary>
		/// Buys an item for its price in the given currency.
		/// </summary>
		public Coroutine BuyBuyableItem(IBuyable item, GameCurrencyInfo currency)
		{
			var price = LinqReplacement.FirstOrDefault(item.prices, p => p.gameResource == currency);
			if (price != null && !price.CanBuy())
			{
				CantReleasePrice(price, () => BuyBuyableItem(item, currency));
				return null;
			}

			itemBuying = true;
			startItemBuy.SafeInvoke(item);

			var command = GameServer.instance.CreateCommand(buyItemCommand);
			command.data.Set("item", item.name);
			command.data.Set("currency", currency);
			command.callback = () =>
			{
				itemBuying = false;
				if (command.GetResultFlag())
					itemBought.SafeInvoke(item);
				else
					itemBuyFailed.SafeInvoke(item);
			};
			return command.start();
		}

		/// <summary>
		/// Buys a shop purchase (a case or a currency pack) for its price.
		/// </summary>
		public Coroutine BuyGamePurchase(GamePurchaseInfo purchase)
		{
			if (!purchase.price.CanBuy())
			{
				CantReleasePrice(purchase.price, () => BuyGamePurchase(purchase));
				return null;
			}

			var command = GameServer.instance.CreateCommand(buyGamePurchaseCommand);
			command.data.Set("item", purchase);
			command.callback = () =>
			{
				if (command.GetResultFlag())
					AppModules.GetInstance<ProfileRewards>().GotFreeRewards(command.result.GetChildren<IDictionary<string, object>>("rewards"));
			};
			return command.start();
		}

		/// <summary>
		/// Pays `price` of one currency for its worth in another.
		/// </summary>
		public Coroutine ConvertResource(int price, GameCurrencyInfo priceCurrency, GameCurrencyInfo targetCurrency)
		{
			resourceConverting = true;
			startConvertGameResource.SafeInvoke();

			var command = GameServer.instance.CreateCommand(convertResourceCommand);
			command.data.Set("item", targetCurrency);
			command.data.Set("currency", priceCurrency);
			command.data.Set("price", price);
			command.callback = () =>
			{
				resourceConverting = false;
				if (command.GetResultFlag())
					convertGameResourceSucceed.SafeInvoke();
				else
					convertGameResourceFaield.SafeInvoke();
			};
			return command.start();
		}

		public Coroutine RefillFuel()
		{
			return Refill(refillFuelPrice, RefillFuel);
		}

		public Coroutine RefillNitro()
		{
			return Refill(refillNitroPrice, RefillNitro);
		}

		Coroutine Refill(GamePriceInfo priceInfo, Func<Coroutine> retry)
		{
			if (!priceInfo.price.CanBuy())
			{
				CantReleasePrice(priceInfo.price, () => retry());
				return null;
			}

			var command = GameServer.instance.CreateCommand(refillCommand);
			command.data.Set("item", priceInfo);
			return command.start();
		}

		#endregion

		#region Bundles

		/// <summary>
		/// Asks the server for the container's next bundle.
		/// </summary>
		public Coroutine RefreshBundleContainer(BundleContainerInfo container)
		{
			var command = GameServer.instance.CreateCommand(refreshBundleContainerCommand);
			command.data.Set("item", container);
			return command.start();
		}

		#endregion
	}
}
