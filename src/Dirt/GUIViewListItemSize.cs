/*
 * When shown, computes a size from the enclosing list item's position in its list.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
	using Collections;

	public class GUIViewListItemSize : GUIView
	{
		[SerializeField]
		int _baseSize;

		[SerializeField]
		float _sizePerIndex;

		[SerializeField]
		float _maxSize;

		public int size { get; private set; }

		protected override void OnShow()
		{
			var listItem = GetComponentInParent<GUIListItem>();
			SelectionCollection<GUIListItem> items = listItem.list.currentListItems;
			int index = items.FirstIndexOf(listItem);
			// With _baseSize 40, _maxSize 100 and 4 items, index 2 gives InverseLerp(1, 4, 3) =
			// 0.667 and a size of 80. Without a max, the size grows by _sizePerIndex for each
			// index.
			if (_maxSize > 0)
				size = Mathf.RoundToInt(Mathf.Lerp(_baseSize, _maxSize, Mathf.InverseLerp(1, items.Count, index + 1)));
			else
				size = _baseSize + Mathf.RoundToInt((_sizePerIndex * index));
		}
	}
}
