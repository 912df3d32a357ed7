/*
 * Tracks a list item's position and the list's element count, refreshing both each time the
 * sibling GUIListItem repositions. The reference is cached in Awake and the event is subscribed
 * only while enabled.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(GUIListItem))]
	public class GUIItemViewListItemIndex : GUIItemView
	{
		int _elementsCount;
		int _index;
		GUIListItem _listItem;
		
		public GUIListItem listItem
		{
			get
			{
				return _listItem;
			}
		}
		
		public int index
		{
			get
			{
				return _index;
			}
		}

		public int mathIndex
		{
			get
			{
				// One-based index for display, for example 0 shows as 1.
				return _index + 1;
			}
		}
		
		public bool isFirstElement
		{
			get
			{
				return _index == 0;
			}
		}

		public bool isLastElement
		{
			get
			{
				// With 5 elements, index 4 is last. With 0 elements, no index matches.
				return _index == _elementsCount - 1;
			}
		}
		
		void Awake()
		{
			_listItem = GetComponent<GUIListItem>();
		}
		
		void OnEnable()
		{
			_listItem.reposition += RefreshIndex;
		}

		void OnDisable()
		{
			_listItem.reposition -= RefreshIndex;
		}

		/// <summary>
		/// Fields are set first so that the subclass hook and the view update both see the new
		/// index and count.
		/// </summary>
		protected void RefreshIndex()
		{
			_index = listItem.index;
			_elementsCount = listItem.list.elementCount;
			OnRefreshIndex();
			OnBehaviourUpdated();
		}

		protected virtual void OnRefreshIndex()
		{
			
		}
	}
}
