/*
 * Sends each successful purchase to Kochava as a Purchase event named by eventName, attaching
 * Google Play receipt data taken from the Unity IAP receipt.
 */
using Vellatix.Json;
using Vellatix.Purchase;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Dirt.GooglePlay
{
	public class KochavaBusinessEvent : MonoBehaviour
	{
		/// <summary>
		/// Имя события которое посылается в Кохаву
		/// </summary>
		public string eventName = "IAP";

		void OnEnable()
		{
			GamePurchases.purchaseSucceed += OnPurchaseSucceed;
		}

		void OnDisable()
		{
			GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
		}

		private void OnPurchaseSucceed(PurchaseResult result)
		{
			var product = (Product) result.platformResult;

			// The receipt is JSON whose Payload field is itself a JSON string holding json (the
			// purchase data) and signature, so it is parsed twice; any missing field becomes an
			// empty string.
			var builtReceiptHash = Hash.FromString(product.receipt);
			var payload = JsonValuesUtils.GetString(builtReceiptHash, "Payload", string.Empty);

			var payloadHash = Hash.FromString(payload);
			var signature = JsonValuesUtils.GetString(payloadHash, "signature", string.Empty);
			var inAppPurchaseData = JsonValuesUtils.GetString(payloadHash, "json", string.Empty);

			var evnt = new Kochava.Event(Kochava.EventType.Purchase);
			evnt.price = (double) (float) product.metadata.localizedPrice;
			evnt.currency = product.metadata.isoCurrencyCode;
			evnt.name = eventName;
			evnt.setReceiptFromGooglePlayStore(inAppPurchaseData, signature);

			Kochava.Tracker.SendEvent(evnt);
		}
	}
}
