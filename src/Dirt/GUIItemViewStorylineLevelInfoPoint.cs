/*
 * Draws a road segment from a storyline level's list item back to the item of the previous level.
 * When the item changes, the view finds the list item whose level sits one index earlier. Each
 * time its own list item repositions, the road is stretched across the gap and turned toward that
 * item. The road is hidden when there is no previous item.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	using Collections;

	[RequireComponent(typeof(GUIListItem))]
	public class GUIItemViewStorylineLevelInfoPoint : GUIDBItemView
	{
		[SerializeField]
		Transform _road;

		GUIListItem _listItem;

		GUIListItem _prevListItem;
		GUIItemViewStorylineLevelInfoPoint _prevPoint;

		public StorylineLevelInfo levelInfo
		{
			get { return this.GetItem<StorylineLevelInfo>(); }
		}

		public StorylineLevelInfo prevLevelInfo
		{
			// Assumes the DB order of storyline levels matches their index values.
			get { return DB.GetItems<StorylineLevelInfo>().ElementAtOrDefault(levelInfo.index - 1); }
		}
		
		void Awake()
		{
			_listItem = GetComponent<GUIListItem>();
		}

		protected override void OnUpdateItem()
		{
			SelectionCollection<GUIListItem> items = _listItem.list.currentListItems;
			int index = levelInfo.index;

			_prevListItem = items.FirstOrDefault(l => l.item == prevLevelInfo);
			_prevPoint = _prevListItem != null ? _prevListItem.GetComponent<GUIItemViewStorylineLevelInfoPoint>() : null;
		}

		void OnEnable()
		{
			// Awake runs before OnEnable, so _listItem is already set when the view subscribes
			// here.
			_listItem.reposition += OnReposition;
		}

		void OnDisable()
		{
			_listItem.reposition -= OnReposition;
		}

		void OnReposition()
		{
			if (_prevListItem == null)
			{
				_road.localScale = Vector3.zero;
				return;
			}

			var delta = _prevListItem.transform.position - transform.position;
			// For example, items 3 world units apart give a scale of (1, 3, 1), and the next line
			// points the road's up axis toward the previous item.
			_road.localScale = new Vector3(1, delta.magnitude, 1);
			_road.transform.up = delta.normalized;
		}
	}
}
