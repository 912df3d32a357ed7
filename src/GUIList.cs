/*
 * Shows the bound enumerable as a row of reused list item instances. On each receiver update
 * SetItems copies the elements, returns early when they equal the current items in order, fills
 * the existing instances in place and creates only the missing ones, then destroys the surplus
 * from the end. It then rebuilds the selection collection, lets the subclass place the instances
 * and raises listChanged. Instance i in _items always holds element i and has index i.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Binding;
using Vellatix.Collections;

namespace Vellatix
{
	/// <summary>
	/// Shows the elements of the bound list (itemsProperty, any IEnumerable), each as an instance of
	/// itemPrefab under this object; instances are reused in order and the extra ones destroyed.
	/// Subclasses place the items.
	/// </summary>
	public abstract class GUIList : DataReceiver, IDebuggable
	{
		[PropertyDelegateSettings(typeof(IDataSource), typeof(IEnumerable))]
		public PropertyDelegate itemsProperty;
		public GUIListItem itemPrefab;
		public DebugSettings debugSettings;

		/// <summary>
		/// Instances in display order, owned by this list: only SetItems creates, reuses and
		/// destroys them.
		/// </summary>
		readonly List<GUIListItem> _items = new List<GUIListItem>();
		/// <summary>
		/// Starts empty, so elementCount is 0 before the first update.
		/// </summary>
		SelectionCollection<GUIListItem> _currentItems = new SelectionCollection<GUIListItem>(new GUIListItem[0]);

		public event Action listChanged;

		DebugSettings IDebuggable.debugSettings
		{
			get { return debugSettings; }
		}

		public SelectionCollection<GUIListItem> currentListItems
		{
			get { return _currentItems; }
		}

		public int elementCount
		{
			get { return _currentItems.Count; }
		}

		public GUIListItem selectedListItem { get; set; }

		public bool hasSelectedItem
		{
			get { return selectedListItem != null; }
		}

		protected override bool Init()
		{
			// Binding fails when the property cannot give an IEnumerable or no prefab is set.
			return itemsProperty.Initialize<IEnumerable>() && itemPrefab != null;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return itemsProperty.GetTarget();
		}

		protected override void OnUpdateReceiver()
		{
			SetItems(itemsProperty.Get<IEnumerable>());
		}

		public void SetItems(IEnumerable items)
		{
			// Copying reads the enumeration once and allows the count comparison; null items gives
			// an empty list, which destroys every instance.
			var values = new List<object>();
			if (items != null)
			{
				foreach (var item in items)
				{
					values.Add(item);
				}
			}

			// Unchanged content skips everything, including repositioning and listChanged.
			if (IsSame(values))
			{
				return;
			}

			for (int i = 0; i < values.Count; i++)
			{
				// Creates only once the instances run out: with 3 instances and 5 values, i = 3
				// and i = 4 create.
				if (i == _items.Count)
				{
					var created = Instantiate(itemPrefab);
					created.transform.ResetPRS(transform);
					created.list = this;
					_items.Add(created);
				}

				_items[i].index = i;
				_items[i].item = values[i];
			}

			// Runs from the end so RemoveAt shifts nothing still to be checked: 5 instances and 2
			// values remove 4, 3, then 2.
			for (int i = _items.Count - 1; i >= values.Count; i--)
			{
				if (selectedListItem == _items[i])
				{
					selectedListItem = null;
				}
				Destroy(_items[i].gameObject);
				_items.RemoveAt(i);
			}

			_currentItems = new SelectionCollection<GUIListItem>(_items);
			UpdateElementsPosition();

			var handler = listChanged;
			if (handler != null)
			{
				handler();
			}
		}

		bool IsSame(List<object> values)
		{
			// Element-wise Equals comparison, so a new list holding the same elements in the same
			// order counts as unchanged.
			if (values.Count != _items.Count)
			{
				return false;
			}
			for (int i = 0; i < values.Count; i++)
			{
				if (!Equals(values[i], _items[i].item))
				{
					return false;
				}
			}
			return true;
		}

		public void UpdateElementsPosition()
		{
			var transforms = new Transform[_items.Count];
			for (int i = 0; i < transforms.Length; i++)
			{
				transforms[i] = _items[i].transform;
			}

			UpdateElementsPosition(transforms);
			// Items hear reposition only after the subclass has placed them all.
			_items.ForEach(i => i.OnReposition());
		}

		protected abstract void UpdateElementsPosition(Transform[] list);
	}
}
