/*
 * Connects Unity IAP to the Purchases base class. PlatformRegisterPurchases adds each registered
 * item's key as a consumable or non-consumable product and passes the configuration, with this
 * listener, to Gow.Init. OnInitialized or OnInitializeFailed then fill in each item's data and
 * availability and report through OnPlatformRegisterPurchasesFinished. A purchase starts with
 * InitiatePurchase and ends in ProcessPurchase or OnPurchaseFailed, which map the store Product to
 * an IPurchase item and report through OnPlatformPurchaseFinished. A validated purchase stays
 * pending in Unity IAP until PlatformCompleteTransaction confirms it.
 */
#region

using Vellatix.Purchase;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

#endregion

namespace Vellatix.Dirt {
    public class GowPurchaser : Purchases, IStoreListener {
        IStoreController _controller;
        IExtensionProvider _extensions;

        public GowPurchaser() {}

        protected override void Init() {
            OnInit();
        }

        /// <summary>
        /// True only after OnInitialized has stored both the controller and the extension provider;
        /// OnInitializeFailed sets neither, so after a failed initialization it stays false.
        /// </summary>
        public override bool isAvailable {
            get { return _controller != null && _extensions != null; }
        }

        /// <summary>
        /// Callers pass IPurchase.key, the same key each item was registered under with AddProduct.
        /// </summary>
        public Product GetProduct(string productId) {
            return _controller.products.WithID(productId);
        }

        /// <summary>
        /// A discount entry from SpecialOffersManager for the product id takes precedence over the
        /// regular item; if neither exists, a UnityException naming the id is thrown.
        /// </summary>
        public IPurchase GetPurchaseItem(Product product) {
            var speciaManager = AppModules.GetInstance<SpecialOffersManager>();
            var discountItem  = speciaManager.GetDiscountEntry(product.definition.id);
            if (discountItem != null) {
                return discountItem;
            }

            var item = GetPurchaseItem(product.definition.id);
            if (item == null) {
                throw new UnityException("No IPurchase item for " + product.definition.id);
            }

            return item;
        }

        /// <summary>
        /// Reports the availability check as finished at once, without querying the store.
        /// </summary>
        protected override void PlatformCheckAvailable() {
            PlatformCheckAvailableFinished();
        }

        /// <summary>
        /// ConfirmPendingPurchase finalizes a purchase that ProcessPurchase returned as Pending;
        /// success is then reported with the caller's transaction data.
        /// </summary>
        protected override void PlatformCompleteTransaction(IPurchase item, object transcationData) {
            var product = GetProduct(item.key);
            _controller.ConfirmPendingPurchase(product);
            OnPlatformCompleteTransactionFinished(
                new PurchaseResult {
                    item           = item,
                    resultCode     = PurchaseResultCode.Succeed,
                    platformResult = transcationData,
                });
        }

        /// <summary>
        /// The payload goes to InitiatePurchase unchanged; the outcome arrives later through
        /// ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        protected override void PlatformPurchase(IPurchase item, string payload) {
            var product = GetProduct(item.key);
            _controller.InitiatePurchase(product, payload);
        }

        public override bool CanRegisterItems() {
            return CheckInitState() && CheckBusyState();
        }


        protected override void PlatformRegisterPurchases() {
            // Each registered item becomes one product under item.key, typed Consumable or
            // NonConsumable by its target's isConsumable flag.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (PurchaseItemInfo item in registredItems) {
                var type = item.target.isConsumable ? ProductType.Consumable : ProductType.NonConsumable;
                builder.AddProduct(item.key, type);
            }

            Gow.Init(builder, this);
        }

        /// <summary>
        /// On failure, every registered item loses its data and is marked unavailable before the
        /// base is told that registration finished, so both outcomes end in
        /// OnPlatformRegisterPurchasesFinished.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error) {
            DebuggableUtils.LogError(this, "Unity purchaser products registration failed: " + error);
            foreach (PurchaseItemInfo info in registredItems) {
                info.data      = null;
                info.available = false;
            }

            OnPlatformRegisterPurchasesFinished();
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
            var product = e.purchasedProduct;

            DebuggableUtils.Log(this, "Purchased product receipt: {0}", product.receipt);
            DebuggableUtils.Log(this, "Purchased product transaction id: {0}", product.transactionID);

            // The parsed receipt is used only for the log line that follows.
            var receipt = Vellatix.Json.Hash.FromString(product.receipt);
            DebuggableUtils.Log(this, Json.JsonUtils.ToString(receipt, true));

            bool eligible = true;

            // Validate throws IAPSecurityException when the receipt fails the check against the
            // store tangle data and the bundle identifier, which clears eligible below.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                AppleTangle.Data(),
                Application.bundleIdentifier);
            try {
                // On Google Play, result has a single product ID.
                // On Apple stores, receipts contain multiple products.
                var result = validator.Validate(e.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result) {
                    Debug.Log(productReceipt.productID);
                    Debug.Log(productReceipt.purchaseDate);
                    Debug.Log(productReceipt.transactionID);
                }
            }
            catch (IAPSecurityException) {
                Debug.Log("Invalid receipt, not unlocking content");
                eligible = false;
            }

            // The item is resolved after validation, so both the invalid-receipt result and the
            // success result carry it.
            IPurchase purchaseItem = GetPurchaseItem(product);

            if (!eligible) {
                OnPlatformPurchaseFinished(
                    new PurchaseResult {
                        item           = purchaseItem,
                        resultCode     = PurchaseResultCode.Error,
                        error          = "Invalid receipt",
                        platformResult = product,
                    });

                // Complete ends the transaction in Unity IAP at once, so a purchase with an
                // invalid receipt is not kept pending.
                return PurchaseProcessingResult.Complete;
            }

            OnPlatformPurchaseFinished(
                new PurchaseResult {
                    item           = purchaseItem,
                    resultCode     = PurchaseResultCode.Succeed,
                    platformResult = product,
                });

            // Pending keeps the transaction open in Unity IAP until ConfirmPendingPurchase runs in
            // PlatformCompleteTransaction.
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
            // Only a user cancel maps to Canceled; every other reason becomes Error, with the
            // reason's name as the error text.
            var resultCode = reason == PurchaseFailureReason.UserCancelled
                ? PurchaseResultCode.Canceled
                : PurchaseResultCode.Error;
            IPurchase purchaseItem = GetPurchaseItem(product);
            OnPlatformPurchaseFinished(
                new PurchaseResult {
                    item           = purchaseItem,
                    resultCode     = resultCode,
                    error          = reason.ToString(),
                    platformResult = product,
                });
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            _controller = controller;
            _extensions = extensions;

            DebuggableUtils.Log(this, "Unity purchaser products registration succeed");

            ProductCollection products = controller.products;
            foreach (PurchaseItemInfo info in registredItems) {
                // Each item stores the store Product in data and takes its availability from
                // availableToPurchase.
                Product unityProduct = products.WithID(info.key);
                info.data      = unityProduct;
                info.available = unityProduct.availableToPurchase;
            }

            OnPlatformRegisterPurchasesFinished();
        }
    }
}
