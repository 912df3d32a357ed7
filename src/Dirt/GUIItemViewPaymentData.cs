/*
 * Shows a single price: its currency, amount and whether it is affordable or free. G_Buy invokes
 * the configured release messages directly when the price can be paid, and otherwise hands off to
 * GamePurchases.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewPaymentData : GUIItemView
	{
		[SerializeField, MessageDelegateSettings]
		MessageDelegate[] _releaseMessages;
		
		public PaymentData paymentData
		{
			get
			{
				return GetItem<PaymentData>();
			}
		}

		public GameCurrencyInfo currency
		{
			get
			{
				return paymentData.gameResource;
			}
		}

		public int priceAmount
		{
			get
			{
				return paymentData.count;
			}
		}

		[Obsolete("Use priceAmount")]
		public int priceAmountBuffed
		{
			get
			{
				return priceAmount;
			}
		}

		public bool canBuy
		{
			get
			{
				return paymentData.CanBuy();
			}
		}

		public bool isFree
		{
			get
			{
				// Zero or negative amounts count as free.
				return priceAmount <= 0;
			}
		}

		public void G_Buy()
		{
			if(canBuy)
			{
				Release();
			}
			else
			{
				// Release is passed as a callback, so GamePurchases decides whether and when the
				// release messages run.
				AppModules.GetInstance<GamePurchases>().CantReleasePrice(paymentData, Release);
			}
		}
		
		void Release()
		{
			_releaseMessages.Invoke();
		}
	}
}
