/*
 * Collects the PlacementUnit components whose nearest panel is this one, sorts them by priority,
 * and updates their placement. Updates run on screen resize, and after MarkAsChanged at most once,
 * at the end of the frame. In play mode, a panel flagged editor destroys itself, and units flagged
 * editor are left out.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix
{
	[ExecuteInEditMode]
	public class PlacemenetPanel : MonoBehaviour
	{
		public bool editor;

		List<PlacementUnit> _units = new List<PlacementUnit>();
		bool _markedAsChanged;

		void Awake()
		{
			if (Application.isPlaying && editor)
			{
				Destroy(this);
				return;
			}

			FindComponents();
		}

		public void FindComponents()
		{
			GetComponentsInChildren(true, _units);

			// Inactive children are included. A unit under a nested panel belongs to that panel,
			// not to this one.
			_units.RemoveAll(u => !IsParent(u.gameObject) || Application.isPlaying && u.editor);
			_units.Sort(u => u.priority);

			_units.ForEach(u => u.FindComponents());
		}

		public void UpdatePlacement()
		{
			_units.ForEach(w => w.UpdatePlacement());
			_markedAsChanged = false;
		}

		public void MarkAsChanged()
		{
			// Repeated requests are merged into one end-of-frame update. An inactive panel
			// schedules nothing, because OnEnable marks it again.
			if (_markedAsChanged || !gameObject.activeInHierarchy)
				return;

			_markedAsChanged = true;
			this.WaitForEndOfFrame(UpdatePlacement);
		}

		#region MonoBehaviour
		void OnEnable()
		{
			UICamera.onScreenResize += UpdatePlacement;
			MarkAsChanged();
		}

		void OnDisable()
		{
			// Clearing the flag lets the next enable schedule an update even if the pending one
			// never ran.
			_markedAsChanged = false;
			UICamera.onScreenResize -= UpdatePlacement;
		}
		#endregion

		public bool IsParent(GameObject go)
		{
			var panel = go.GetComponentInParent<PlacemenetPanel>(true);
			return panel == this;
		}
	}
}
