using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// The special offers the store platform reports, one discount entry per offered product.
	/// </summary>
	public class SpecialOffersManager : MonoBehaviour
	{
		public static event Action specialOffersChanged;

		readonly List<SpecialOfferDiscountEntry> _discounts = new List<SpecialOfferDiscountEntry>();

		public List<SpecialOfferDiscountEntry> discounts
		{
			get { return _discounts; }
		}

		public void InitDiscounts(IEnumerable<SpecialOfferDiscountEntry> entries)
		{
			_discounts.Clear();
			_discounts.AddRange(entries);
			specialOffersChanged.SafeInvoke();
		}

		/// <summary>
		/// The active offer on a store product, or null.
		/// </summary>
		public SpecialOfferDiscountEntry GetDiscountEntry(string productId)
		{
			var entry = GetDiscountEntryByOriginal(productId);
			return entry != null && entry.isActive ? entry : null;
		}

		/// <summary>
		/// The offer on a store product, active or not, or null.
		/// </summary>
		public SpecialOfferDiscountEntry GetDiscountEntryByOriginal(string key)
		{
			foreach (var entry in _discounts)
			{
				if (entry.originalPurchase.id == key)
					return entry;
			}
			return null;
		}

		public Coroutine BuySpecialOffer(SpecialOfferDiscountEntry entry)
		{
			return AppModules.GetInstance<GamePurchases>().BuyIAP(entry, entry.receipt);
		}
	}
}
