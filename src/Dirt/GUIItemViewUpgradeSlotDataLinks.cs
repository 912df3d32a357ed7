using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Lists a slot item's available links, with unlocked ones first and locked ones after them.
	/// </summary>
	public class GUIItemViewUpgradeSlotDataLinks: GUIDBItemView
	{
		/// <summary>
		/// A shared buffer: each read of availableLinks clears and refills it, so a list returned
		/// earlier changes as well.
		/// </summary>
		readonly List<InventoryItemLink> 	_links = new List<InventoryItemLink>();
		
		public UpgradeSlotEntry slotEntry
		{ get { return GetItem<UpgradeSlotEntry>(); } }
		
		public InventoryItemLink[] links
		{ get { return slotEntry.inventoryItemEntry.links; } }
		
		public List<InventoryItemLink> availableLinks
		{ get {
				_links.Clear();
				
				// Links that are not available are dropped from both passes.
				_links.AddRange(links.Where(l => l.linkAvailable && LocakableUtils.IsUnlocked(l.lockSource)));
				_links.AddRange(links.Where(l => l.linkAvailable && LocakableUtils.IsLocked(l.lockSource)));
					
				return _links;
			} }
	}
}
