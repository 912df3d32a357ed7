/*
 * Reports whether the special offers module holds any discounts, and whether at least one of them
 * is active.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIViewSpecialOffers : GUIView
	{
		public SpecialOffersManager module
		{
			get
			{
				return AppModules.GetInstance<SpecialOffersManager>();
			}
		}

		public bool hasOffers
		{
			get
			{
				return module.discounts.Count > 0;
			}
		}

		public bool hasActiveOffers
		{
			get
			{
				return module.discounts.Any((SpecialOfferDiscountEntry d) => d.isActive);
			}
		}
	}
}
