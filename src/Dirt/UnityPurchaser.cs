/*
 * Connects the game's Purchases base to Unity IAP. PlatformRegisterPurchases adds each registered
 * item to a builder and initializes Unity IAP with this object as listener; OnInitialized or
 * OnInitializeFailed then fill or clear item data and signal that registration is finished.
 * Purchases start through InitiatePurchase, and ProcessPurchase validates the receipt locally
 * before reporting the result; a succeeded purchase stays pending until
 * PlatformCompleteTransaction confirms it. isAvailable and GetProduct depend on the controller
 * stored at initialization.
 */
using Vellatix.Json;
using Vellatix.Purchase;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using AppleTangle = UnityEngine.Purchasing.Security.AppleTangle;
using GooglePlayTangle = UnityEngine.Purchasing.Security.GooglePlayTangle;

namespace Vellatix.Dirt
{
	public class UnityPurchaser : Purchases, IStoreListener
	{
		private IStoreController _controller;
		private IExtensionProvider _extensions;

		protected override void Init()
		{
			OnInit();
		}

		public override bool isAvailable
		{
			// Both are set together only in OnInitialized, so this stays false before that and
			// after a failed initialization.
			get { return _controller != null && _extensions != null; }
		}

		public Product GetProduct(string productId)
		{
			// Requires OnInitialized to have run; _controller is null before it.
			return _controller.products.WithID(productId);
		}

		public IPurchase GetPurchaseItem(Product product)
		{
			return GetPurchaseItem(product.definition.id);
		}

		protected override void PlatformCheckAvailable()
		{
			PlatformCheckAvailableFinished();
		}

		protected override void PlatformCompleteTransaction(IPurchase item, object transcationData)
		{
			var product = GetProduct(item.key);
			// Confirming tells Unity IAP the purchase is delivered, ending the Pending state
			// returned by ProcessPurchase.
			_controller.ConfirmPendingPurchase(product);

			var result = new PurchaseResult();
			result.item = item;
			result.resultCode = PurchaseResultCode.Succeed;
			result.platformResult = transcationData;
			OnPlatformCompleteTransactionFinished(result);
		}

		protected override void PlatformPurchase(IPurchase item, string payload)
		{
			var product = GetProduct(item.key);
			_controller.InitiatePurchase(product, payload);
		}

		public override bool CanRegisterItems()
		{
			return CheckInitState() && CheckBusyState();
		}

		protected override void PlatformRegisterPurchases()
		{
			var globalConfig = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			foreach(var info in registredItems)
			{
				// isConsumable picks the Unity product type: true gives Consumable, false gives
				// NonConsumable.
				var type = info.target.isConsumable ? ProductType.Consumable : ProductType.NonConsumable;
				globalConfig.AddProduct(info.key, type);
			}

			// Initialization is asynchronous; the outcome arrives through OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, globalConfig);
		}

		/// <summary>
		/// Purchase products registration error
		/// </summary>
		/// <param name="error"></param>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			this.LogError("Unity purchaser products registration failed: " + error);
			// Every registered item is marked unavailable with no product data before registration
			// is reported finished.
			foreach(var item in registredItems)
			{
				item.data = null;
				item.available = false;
			}

			OnPlatformRegisterPurchasesFinished();
		}

		/// <summary>
		/// Purchase product succeed.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			var product = e.purchasedProduct;

			this.LogFormat("Purchased product receipt: {0}", product.receipt);
			this.LogFormat("Purchased product transaction id: {0}", product.transactionID);

			var hash = Vellatix.Json.Hash.FromString(product.receipt);
			this.Log(hash.ToString(true));

			bool validPurchase = true; // Presume valid for platforms with no R.V.
			// Validation uses the tangle data for both stores and the app identifier; Validate
			// throws IAPSecurityException on a receipt that fails its checks, which clears
			// validPurchase.
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),AppleTangle.Data(), Application.identifier);

			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			try
			{
				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				var result = validator.Validate(e.purchasedProduct.receipt);

				// For informational purposes, we list the receipt(s)
				Debug.Log("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result)
				{
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);
				}
			}
			catch (IAPSecurityException)
			{
				Debug.Log("Invalid receipt, not unlocking content");
				validPurchase = false;
			}

			// An invalid receipt is reported as Failed and returned as Complete, so Unity IAP
			// finishes the transaction without a later confirmation.
			if(!validPurchase)
			{
				var item = GetPurchaseItem(product);
				var result = new PurchaseResult();
				result.item = item;
				result.resultCode = PurchaseResultCode.Failed;
				result.error = "Invalid receipt";
				result.platformResult = product;
				OnPlatformPurchaseFinished(result);
				return PurchaseProcessingResult.Complete;
			}

			{
				var item = GetPurchaseItem(product);
				var result = new PurchaseResult();
				result.item = item;
				result.resultCode = PurchaseResultCode.Succeed;
				result.platformResult = product;
				OnPlatformPurchaseFinished(result);
				// Pending leaves the transaction open until PlatformCompleteTransaction confirms
				// it.
				return PurchaseProcessingResult.Pending;
			}
		}

		/// <summary>
		/// Purchase product error
		/// </summary>
		public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
		{
			// Only a user cancel maps to Cancel; every other reason is Failed, with the reason
			// name as the error text.
			var resultCode = reason == PurchaseFailureReason.UserCancelled ?
				PurchaseResultCode.Cancel : PurchaseResultCode.Failed;

			var item = GetPurchaseItem(product);
			var result = new PurchaseResult();
			result.item = item;
			result.resultCode = resultCode;
			result.error = reason.ToString();
			result.platformResult = product;
			OnPlatformPurchaseFinished(result);
		}

		/// <summary>
		/// Purchase products registration succeed
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			_extensions = extensions;

			this.Log("Unity purchaser products registration succeed");

			var products = controller.products;
			// Each registered item stores its store Product as data and takes its availability
			// from availableToPurchase.
			foreach(var item in registredItems)
			{
				var product = products.WithID(item.key);
				item.data = product;
				item.available = product.availableToPurchase;
			}

			OnPlatformRegisterPurchasesFinished();
		}
	}
}
