// Stands in for Unity IAP 1.x (UnityEngine.Purchasing): a store on this machine. It initialises
// with the products it is given, and every purchase fails as cancelled by the user, unless a test
// sets testPurchasesPay; a paid purchase then comes with a receipt that no key signed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable, NonConsumable, Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete, Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable, NoProductsAvailable, AppNotKnown
	}

	public interface IPurchasingModule
	{
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	// No prices are known on this machine.
	public class ProductMetadata
	{
		/// <summary>
		/// Always 0 here, as the price string and currency code below are always empty; Unity IAP
		/// fills these from the store's product data.
		/// </summary>
		public decimal localizedPrice { get { return 0m; } }
		public string localizedPriceString { get { return string.Empty; } }
		public string isoCurrencyCode { get { return string.Empty; } }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }

		public override string ToString()
		{
			return definition.id;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> _products = new List<Product>();

		internal ProductCollection(IEnumerable<ProductDefinition> definitions)
		{
			foreach (var definition in definitions)
			{
				_products.Add(new Product(definition));
			}
		}

		public Product[] all { get { return _products.ToArray(); } }

		// Null for an id that was not added.
		public Product WithID(string id)
		{
			return _products.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return _instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules passed in are ignored here; the builder only collects the product
			// definitions.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Set only by tests: purchases then pay instead of failing as cancelled.
		public static bool testPurchasesPay;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("Store: initialised with " + builder.products.Count + " products");
			// Here OnInitialized runs at once, before Initialize returns, and OnInitializeFailed
			// is never called; Unity IAP initialises asynchronously and can report a failure.
			listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
		}

		private class ExtensionProvider : IExtensionProvider
		{
		}

		private class StoreController : IStoreController
		{
			private readonly IStoreListener _listener;

			public StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
			{
				_listener = listener;
				products = new ProductCollection(definitions);
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product, string payload)
			{
				if (!testPurchasesPay)
				{
					Debug.Log("Store: purchase of " + product + " cancelled");
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString();
				product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
				Debug.Log("Store: purchase of " + product + " paid (test)");
				// The PurchaseProcessingResult returned here is ignored, and
				// ConfirmPendingPurchase below only logs; in Unity IAP a Pending result keeps the
				// purchase pending until it is confirmed.
				_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public void ConfirmPendingPurchase(Product product)
			{
				Debug.Log("Store: purchase of " + product + " confirmed");
			}
		}
	}
}
