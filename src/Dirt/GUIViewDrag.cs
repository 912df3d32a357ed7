/*
 * Turns NGUI drag events into a 2D scroll value. While enabled it listens to UICamera's global
 * drag events and reacts only to drags on its own GameObject or on one of dragObjects. It keeps a
 * dragging flag and adds each scaled delta to scroll. OnShow must find the UIRoot before a drag
 * arrives, because each delta is scaled by that root's pixel size adjustment.
 */
namespace Vellatix.Dirt
{
	using System.Linq;
	using UnityEngine;

	public class GUIViewDrag : GUIView
	{
		#region Variables

		public Vector2 speed = Vector2.one;

		public GameObject[] dragObjects;

		private UIRoot _uiRoot;

		private bool _dragging;

		private Vector2 _scroll;

		#endregion
		#region Methods

		public bool dragging { get { return this._dragging; } }

		public Vector2 scroll
		{
			get { return this._scroll; }
			set { this._scroll = value; }
		}

		public Vector3 scrollVector3
		{
			// The get sets z to zero, and the set drops z when converting back to Vector2.
			get { return this.scroll; }
			set { this.scroll = value; }
		}

		public Vector3 rotationScrollVector3
		{
			// Swaps the axes so horizontal scroll turns about Y and vertical scroll about X, e.g.
			// scroll (10,4) gives (4,10,0).
			get { return new Vector3(this.scrollY, this.scrollX, 0f); }
		}

		public float scrollX
		{
			get { return this.scroll.x; }
			// Writes the field directly because the Vector2 returned by scroll is a copy that
			// cannot be changed in place.
			set { this._scroll.x = value; }
		}

		public float scrollY
		{
			get { return this.scroll.y; }
			set { this._scroll.y = value; }
		}

		#endregion
		#region GUIView

		protected override void OnShow ()
		{
			this._uiRoot = this.GetComponentInParent<UIRoot>();
		}

		#endregion

		#region Unity methods

		private void OnEnable()
		{
			UICamera.onDragStart += this.OnDragStart;
			UICamera.onDragEnd += this.OnDragEnd;
			UICamera.onDrag += this.OnDrag;
		}

		private void OnDisable()
		{
			UICamera.onDragStart -= this.OnDragStart;
			UICamera.onDragEnd -= this.OnDragEnd;
			UICamera.onDrag -= this.OnDrag;
		}

		#endregion
		#region Drag callbacks

		private bool CheckDragObject(GameObject go)
		{
			// Matches this object itself or any listed object; all other drags reported by
			// UICamera are ignored.
			return go == this.gameObject || this.dragObjects.Contains(go);
		}

		private void OnDragStart(GameObject go)
		{
			if(!this.CheckDragObject (go)) return;
			this._dragging = true;
			this.OnBehaviourUpdated();
		}

		private void OnDragEnd(GameObject go)
		{
			if(!this.CheckDragObject (go)) return;
			this._dragging = false;
			this.OnBehaviourUpdated();
		}

		private void OnDrag(GameObject go, Vector2 delta)
		{
			if(!this.CheckDragObject (go)) return;

			// Example: speed (1,0.5), delta (20,10) and pixelSizeAdjustment 2 add (40,10) to
			// scroll.
			this._scroll += Vector2.Scale(this.speed, delta) * this._uiRoot.pixelSizeAdjustment;
			
			this.OnBehaviourUpdated();
		}

		#endregion
		#region Methods

		public void ResetScroll()
		{
			this._scroll = Vector2.zero;
			this.OnBehaviourUpdated();
		}

		#endregion
	}
}
