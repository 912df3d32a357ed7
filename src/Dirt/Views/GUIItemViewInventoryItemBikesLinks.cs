/*
 * Lists, in BikeInfoUtils' sorted order, the bikes that ProfileInventory links to the inventory
 * item, and refills the list each time the item changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewInventoryItemBikesLinks: GUIDBItemView
	{
		List<BikeInfo> _bikes = new List<BikeInfo>();
		
		public InventoryItemInfo info
		{ get { return GetItem<InventoryItemInfo>(); } }

		public List<BikeInfo> bikes
		{ get { return _bikes; } }

		public bool hasBikes
		{ get { return bikes.Any(); } }

		protected override void OnUpdateItem()
		{
			_bikes.SetItems(BikeInfoUtils.sortedBikes.Where(b => ProfileInventory.BikeHasLink(b, info)));
		}
	}
}
