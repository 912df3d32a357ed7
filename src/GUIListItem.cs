using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// One element of a GUIList; its item goes to the item views under it (those without a nearer
	/// list item).
	/// </summary>
	public class GUIListItem : MonoBehaviour
	{
		object _item;

		/// <summary>
		/// Raised after the list has placed its items.
		/// </summary>
		public event Action reposition;

		public GUIList list { get; internal set; }

		public int index { get; internal set; }

		public object item
		{
			get { return _item; }
			internal set
			{
				_item = value;
				foreach (var view in GetComponentsInChildren<GUIItemView>(true))
				{
					if (view.GetComponentInParent<GUIListItem>() == this)
					{
						view.item = value;
					}
				}
			}
		}

		internal void OnReposition()
		{
			var handler = reposition;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
