/*
 * Google Play purchase support for the shared purchase system. It attaches the Play receipt and
 * signature to the server purchase command, fills shop entries with store prices, and keeps
 * special-offer discounts in sync with GameOfWhales. UpdateSpecialOffers rebuilds the discounts
 * after prices are filled and again whenever GameOfWhales reports an offer appearing or
 * disappearing. _gow is captured in Awake, which Unity runs before OnEnable subscribes to its
 * events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using Vellatix.Purchase;
using Vellatix.Server;
using Vellatix.Json;
using Hash = Vellatix.Json.Hash;

namespace Vellatix.Dirt.GooglePlay
{
	public class GamePurchasesGooglePlay : GamePlatformPurchases
	{
		GameOfWhales _gow;

		void Awake()
		{
			_gow = GameOfWhales.Instance;
		}

		/// <summary>
		/// Finishes in a single step. It unpacks Payload from the Unity IAP receipt, then writes
		/// that payload's json and signature into command.data.
		/// </summary>
		public override System.Collections.IEnumerator C_InitPurchaseCommand (ServerCommand command, PurchaseResult purchaseResult)
		{
			Product product = (Product)purchaseResult.platformResult;
			Hash receiptData = Hash.FromString(product.receipt);
			Hash payloadData = Hash.FromString(receiptData.GetString("Payload", string.Empty));
			string signature = payloadData.GetString("signature", string.Empty);
			string receipt = payloadData.GetString("json", string.Empty);

			IDictionary<string, object> data = command.data;
			data.Set("signature", signature);
			data.Set("receipt", receipt);

			yield break;
		}

		public override void InitPurchaseItems (IList<PurchaseItemEntry> items)
		{
			Vellatix.Purchase.Purchases purchases = AppModules.GetInstance<Vellatix.Purchase.Purchases>();

			// Entries with no store info keep their existing price and title.
			foreach (PurchaseItemEntry entry in items)
			{
				Vellatix.Purchase.Purchases.PurchaseItemInfo info = purchases.GetItemInfo(entry.id);
				if(info != null)
				{
					Product data = (Product)info.data;
					entry.price = (float)data.metadata.localizedPrice;
					entry.priceTitle = data.metadata.localizedPriceString;
				}
			}

			// Discounts are rebuilt every time items are initialized.
			UpdateSpecialOffers();
		}

		private void OnEnable()
		{
			// When _gow tests false, no offer events are subscribed, and discounts then refresh
			// only through InitPurchaseItems.
			if(_gow)
			{
				_gow.OnSpecialOfferAppeared += OnSpecialOfferAppeared;
				_gow.OnSpecialOfferedDisappeared += OnSpecialOfferedDisappeared;
			}
		}

		private void OnDisable()
		{
			if(_gow)
			{
				_gow.OnSpecialOfferAppeared -= OnSpecialOfferAppeared;	
				_gow.OnSpecialOfferedDisappeared -= OnSpecialOfferedDisappeared;
			}
		}

		private void OnSpecialOfferAppeared(SpecialOffer offer)
		{
			UpdateSpecialOffers();
		}

		private void OnSpecialOfferedDisappeared(SpecialOffer offer)
		{
			UpdateSpecialOffers();
		}

		/// <summary>
		/// Builds the whole discount list anew on each call and hands it to
		/// SpecialOffersManager.InitDiscounts. If no offer qualifies, an empty list is passed.
		/// </summary>
		private void UpdateSpecialOffers()
		{
			SpecialOffersManager sm = AppModules.GetInstance<SpecialOffersManager>();
			GamePurchases gp = AppModules.GetInstance<GamePurchases>();

			List<SpecialOfferDiscountEntry> entries = new List<SpecialOfferDiscountEntry>();

			// Only items flagged soAvailable are considered. Among them, items with no offer or no
			// count factor are skipped.
			foreach (var purchase in LinqReplacement.Where(gp.purchaseItems, i => i.soAvailable))
			{
				SpecialOffer so = _gow.GetSpecialOffer(purchase.id);
				if(so == null || !so.HasCountFactor())
				{
					continue;
				}
				// The offer's countFactor becomes the bonus, and its payload is kept as the
				// entry's receipt.
				entries.Add(new SpecialOfferDiscountEntry()
				{
					originalPurchase = purchase,
					finishedAt = so.finishedAt,
					bonus = so.countFactor,
					receipt = so.payload
				});
			}

			sm.InitDiscounts(entries);
		}
	}
}
