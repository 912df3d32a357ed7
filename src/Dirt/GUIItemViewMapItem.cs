/*
 * Places a map marker for a database item and tracks whether the map's targeted item is this one.
 * Awake caches the enclosing list item; while enabled, the view repositions itself on the map
 * whenever that list item fires reposition and refreshes when the map's active point changes.
 */
using UnityEngine;
using static Vellatix.DB;
using Vellatix.Json;

using ObjectType = Vellatix.Analytics.AnalyticsCommand.ObjectType;
using CommandType = Vellatix.Analytics.AnalyticsCommand.CommandType;
using CommandCategory = Vellatix.Analytics.AnalyticsCommand.CommandCategory;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIItemViewMapItem : GUIDBItemView
	{
		private GUIListItem _listItem;

		public GUIListItem listItem
		{
			get { return _listItem; }
		}

		public GUIViewRideSceneMap map
		{
			get { return GUIViewRideSceneMap.instance; }
		}

		public DBItem focusedItem
		{
			get { return map == null ? null : map.targetItem; }
		}

		public bool isFocused
		{
			get { return focusedItem == dbItem; }
		}

		public bool otherSelected
		{
			// True only when the map has focused some other item; false when nothing is focused or
			// no map instance exists.
			get { return !isFocused && focusedItem != null; }
		}

		void Awake()
		{
			_listItem = GetComponentInParent<GUIListItem>();
		}

		void OnEnable()
		{
			_listItem.reposition += OnReposition;
			GUIViewRideSceneMap.activePointChanged += OnBehaviourUpdated;
		}

		void OnDisable()
		{
			_listItem.reposition -= OnReposition;
			GUIViewRideSceneMap.activePointChanged -= OnBehaviourUpdated;
		}

		void OnReposition()
		{
			GetComponentInParent<GUIViewRideSceneMap>().SetPointPosition(this);
		}
	}
}
