/*
 * Shows a priceable item's price and currency. G_Buy invokes the release messages when the item
 * can be bought, and otherwise passes Release to GamePurchases as a callback.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewPriceable : GUIDBItemView
	{
		[SerializeField, MessageDelegateSettings]
		MessageDelegate[] _releaseMessages;
		
		public PaymentData paymentData
		{
			get
			{
				return GetItem<IPriceable>().price;
			}
		}

		public int basePrice
		{
			get
			{
				return paymentData.count;
			}
		}

		public int price
		{
			get
			{
				// Returns the base price unchanged.
				return basePrice;
			}
		}

		public GameCurrencyInfo currency
		{
			get
			{
				return paymentData.gameResource;
			}
		}

		[System.Obsolete("Use currency")]
		public GameCurrencyInfo gameResource
		{
			get
			{
				return paymentData.gameResource;
			}
		}

		public bool canBuy
		{
			get
			{
				// Affordability comes from the priceable item itself, not from its payment data.
				return GetItem<IPriceable>().CanBuy();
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
				AppModules.GetInstance<GamePurchases>().CantReleasePrice(paymentData, Release);
			}
		}

		void Release()
		{
			_releaseMessages.Invoke();
		}
	}
}
