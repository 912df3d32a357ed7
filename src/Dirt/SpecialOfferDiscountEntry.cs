using System;
using UnityEngine;
using Vellatix.Purchase;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A special offer on a store product: until finishedAt the product gives `bonus` times its
	/// reward. It is bought as the original product, with the offer's receipt as payload.
	/// </summary>
	public class SpecialOfferDiscountEntry : IPurchase
	{
		public PurchaseItemEntry originalPurchase;
		public DateTime finishedAt;
		public float bonus = 1f;
		public string receipt;

		public float timeLeft
		{
			get { return Mathf.Max(0f, -SyncTime.GetElapsedSeconds(finishedAt)); }
		}

		public bool isActive
		{
			get { return timeLeft > 0f; }
		}

		string IPurchase.key { get { return originalPurchase.id; } }
		bool IPurchase.isConsumable { get { return ((IPurchase)originalPurchase).isConsumable; } }
		float IPurchase.price { get { return originalPurchase.price; } }
	}
}
