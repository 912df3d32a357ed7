/*
 * Scrolls a panel so this object is focused, either at once or animated, by passing its negated
 * local position to NGUIUtils.SetPanelFocus.
 */
namespace Vellatix.Dirt
{
	using Vellatix.NGUI;
	using UnityEngine;
	using Vellatix.Json;
	
	public class ScrollFocusObject : MonoBehaviour
	{
		#region Variables

		public bool usePivot;
		public UIScrollView scrollView;

		#endregion
		#region Properties

		/// <summary>
		/// Borders are respected only when the scroll view restricts its content within the panel.
		/// </summary>
		public bool useBorders { get { return this.scrollView.restrictWithinPanel; } }

		#endregion
		#region Methods

		public void ResetFocusImmediate ()
		{
			this.SetFocusOnSelectedListItem(true);
		}

		public void ResetFocus ()
		{
			this.SetFocusOnSelectedListItem(false);
		}

		private void SetFocusOnSelectedListItem(bool immediate)
		{
			Vector3 itemOffset = this.transform.localPosition;
			// Example: an object at local (0,-300,0) gives a focus of (0,300,0).
			Vector3 focus = -itemOffset;

			NGUIUtils.SetPanelFocus(this.scrollView, immediate, focus, this.useBorders, this.usePivot);
		}

		#endregion
	}
}
