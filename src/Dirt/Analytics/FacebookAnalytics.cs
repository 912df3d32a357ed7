/*
 * Sends Facebook app events and, while the component is enabled, logs each successful purchase to
 * Facebook with its localized price and ISO currency code. The purchaseSucceed subscription
 * follows OnEnable and OnDisable, so a disabled component logs no purchases.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Vellatix;
using Vellatix.Dirt.Analytics;
using Vellatix.Purchase;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Dirt.Analytics
{
	public class FacebookAnalytics : FacebookAnalyticsPlatform
	{
		private void OnEnable()
		{
			GamePurchases.purchaseSucceed += OnPurchaseSucceed;
		}

		private void OnDisable ()
		{
			GamePurchases.purchaseSucceed -= OnPurchaseSucceed;
		}

		private void OnPurchaseSucceed (Vellatix.Purchase.PurchaseResult result)
		{
			// platformResult is cast directly to a Unity IAP Product. The decimal localized price
			// is then narrowed to float.
			Product product = (Product)result.platformResult;

			float price = (float)product.metadata.localizedPrice;
			string currency = product.metadata.isoCurrencyCode;

			FB.LogPurchase(price, currency);
		}

		public override void LogAppEvent (string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			FB.LogAppEvent(logEvent, valueToSum, parameters);
		}

	}
}
