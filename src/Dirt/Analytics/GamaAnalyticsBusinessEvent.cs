/*
 * While enabled, listens for successful purchases and reports each one as a GameAnalytics Google
 * Play business event, tagged with the cart and item types set on the component. The product's
 * receipt is parsed as a hash, its Payload entry is parsed again, and that payload's signature and
 * json strings are passed along; missing keys become empty strings.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.Purchasing;
using Vellatix;
using Vellatix.Purchase;
using Vellatix.Json;

namespace Vellatix.Dirt.Analytics
{
    public class GamaAnalyticsBusinessEvent : MonoBehaviour
    {
        public string cartType;
        public string itemType;
        void OnEnable()
        {
            GamePurchases.purchaseSucceed += OnPurchaseSucceed;
        }

        void OnDisable()
        {
            GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
        }

        void OnPurchaseSucceed(PurchaseResult result)
        {
            Product product = (Product)result.platformResult;

            string currency = product.metadata.isoCurrencyCode;
            // Converts the price to minor units, so a localized price of 0.99 becomes 99.
            int amount = Mathf.RoundToInt((float)( 100 * product.metadata.localizedPrice));
            string productId = product.definition.id;
            Hash receiptHash = Hash.FromString(product.receipt);
            Hash payload = Hash.FromString(receiptHash.GetString("Payload", string.Empty));
            string signature = payload.GetString("signature", string.Empty);
            string receipt = payload.GetString("json", string.Empty);

            GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, productId, cartType, receipt, signature);
        }
    }
}
