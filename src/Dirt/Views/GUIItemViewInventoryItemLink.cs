/*
 * Item view for an inventory item link that exposes its target and lock state and opens the link.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewInventoryItemLink : GUIItemView
	{
		public InventoryItemLink link
		{
			get
			{
				return GetItem<InventoryItemLink>();
			}
		}

		public InventoryItemInfo inventoryItem
		{
			get
			{
				return link.info;
			}
		}

		public DBItem targetItem
		{
			get
			{
				return link.linkItem;
			}
		}

		public bool available
		{
			get
			{
				return link.linkAvailable;
			}
		}

		public ILockable lockable
		{
			get
			{
				return link.lockSource;
			}
		}

		#region Lua API
		public void OpenLink()
		{
			// Closes the enclosing popup, if there is one, before opening the link.
			var popup = GetComponentInParent<GUIPopup>();
			if(popup != null)
			{
				popup.Close();
			}

			link.OpenLink();
		}
		#endregion
	}
}
