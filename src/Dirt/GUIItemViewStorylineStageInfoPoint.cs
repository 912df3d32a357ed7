/*
 * Draws a road segment from a storyline stage's list item to the item showing the stage's last
 * level. The road is stretched across the gap and turned toward that item on each reposition of
 * this list item, and it is hidden when no such item is found.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	using Collections;

	[RequireComponent(typeof(GUIListItem))]
	public class GUIItemViewStorylineStageInfoPoint : GUIDBItemView
	{
		[SerializeField]
		Transform _road;

		GUIListItem _listItem;

		GUIListItem _prevListItem;
		GUIItemViewStorylineLevelInfoPoint _prevPoint;

		public StorylineStageInfo stageInfo
		{
			get { return this.GetItem<StorylineStageInfo>(); }
		}

		void Awake()
		{
			_listItem = GetComponent<GUIListItem>();
		}

		protected override void OnUpdateItem()
		{
			SelectionCollection<GUIListItem> items = _listItem.list.currentListItems;
			// A stage with no levels gives a default lastLevel, so normally no item matches and
			// the road is hidden.
			var lastLevel = stageInfo.levels.LastOrDefault();

			_prevListItem = items.FirstOrDefault(l => l.item == lastLevel);
			_prevPoint = _prevListItem != null ? _prevListItem.GetComponent<GUIItemViewStorylineLevelInfoPoint>() : null;
		}

		void OnEnable()
		{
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
			_road.localScale = new Vector3(1, delta.magnitude, 1);
			_road.transform.up = delta.normalized;
		}
	}
}
