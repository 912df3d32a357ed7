/*
 * Reports each successful store purchase to GameOfWhales while the component is enabled. It
 * subscribes on enable and unsubscribes on disable, so a disabled object gets no callbacks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Vellatix.Purchase;

namespace Vellatix.Dirt.GooglePlay
{
	public class GowBusinessEventGooglePlay : MonoBehaviour
	{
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
			// The cast assumes platformResult holds a Unity IAP Product.
			var product = (Product) result.platformResult;
			GameOfWhales.Instance.InAppPurchased(product.definition.id,
												 (float) product.metadata.localizedPrice,
										       	 product.metadata.isoCurrencyCode,
										     	 product.transactionID,
												 product.receipt);
		}
	}
}
