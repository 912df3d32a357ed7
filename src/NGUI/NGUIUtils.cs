using UnityEngine;

namespace Vellatix.NGUI
{
	public static class NGUIUtils
	{
		/// <summary>
		/// Scrolls the panel so that focus (a local offset of its content) is at its centre: the
		/// panel moves by focus and its clipping moves back by as much.
		/// </summary>
		public static void SetPanelFocus(UIPanel panel, bool immediate, Vector3 focus, bool useBorders)
		{
			if (panel == null)
			{
				return;
			}

			var t = panel.transform;
			var delta = focus - t.localPosition;
			t.localPosition = focus;

			var offset = panel.clipOffset;
			offset.x -= delta.x;
			offset.y -= delta.y;
			panel.clipOffset = offset;
		}

		public static void SetPanelFocus(UIScrollView scrollView, bool immediate, Vector3 focus, bool useBorders, bool usePivot)
		{
			if (scrollView == null)
			{
				return;
			}

			SetPanelFocus(scrollView.GetComponent<UIPanel>(), immediate, focus, useBorders);
		}
	}
}
