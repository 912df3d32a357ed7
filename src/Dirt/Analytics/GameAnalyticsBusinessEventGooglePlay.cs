/*
 * While enabled, reports each successful Google Play purchase to GameAnalytics as a business
 * event, using the inspector-set cartType and itemType. The receipt JSON is parsed twice: its
 * Payload field is itself JSON, and the purchase json and signature are read from it.
 */
using Vellatix.Dirt.Analytics;
using Vellatix.Json;
using Vellatix.Purchase;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Dirt.Analytics
{
	public class GameAnalyticsBusinessEventGooglePlay : MonoBehaviour
	{
		public string cartType;
		public string itemType;

		private void OnEnable ()
		{
			GamePurchases.purchaseSucceed += OnPurchaseSucceed;
		}

		private void OnDisable ()
		{
			GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
		}

		private void OnPurchaseSucceed (Vellatix.Purchase.PurchaseResult result)
		{
			Product product = (Product)result.platformResult;

			string currency = product.metadata.isoCurrencyCode;
			// The price is sent in hundredths, rounded to the nearest int. For example, 1.99
			// becomes 199.
			int amount = Mathf.RoundToInt((float)(100m * product.metadata.localizedPrice));
			string itemId = product.definition.id;

			Hash receiptData = Hash.FromString(product.receipt);
			// Missing keys fall back to empty strings through the GetString defaults rather than
			// throwing.
			Hash payloadData = Hash.FromString(receiptData.GetString("Payload", string.Empty));
			string signature = payloadData.GetString("signature", string.Empty);
			string receipt = payloadData.GetString("json", string.Empty);

			GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
		}
	}
}
