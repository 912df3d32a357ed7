/*
 * Links a scrollable map panel to objects that follow it and to item views that request focus.
 * GUIViewMapScroll moves its UIPanel, and GUIViewMapScrollObject mirrors the panel's position each
 * frame. GUIViewMapScrollFocus asks the currently shown ride scene map to scroll to its bound
 * item.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GUIViewMapScroll : GUIView
    {
        public Transform target;

        public float x => target.localPosition.x;
        public float y => target.localPosition.y;

        public void SetFocus(Vector3 offset, bool immediate)
        {
            // The UIPanel must sit on target itself.
            var panel = target.GetComponent<UIPanel>();
            NGUI.NGUIUtils.SetPanelFocus(panel, immediate, offset, false);
        }
    }

    public class GUIViewMapScrollObject : GUIView
    {
        public GUIViewMapScroll scroll;
        public float zoomFactor = 1.0f;

        void Update()
        {
            // Scaled copy of the panel position, e.g. a scroll at (100, -40) with zoomFactor 0.5
            // puts this object at (50, -20).
            transform.localPosition = new Vector2(scroll.x, scroll.y) * zoomFactor;
        }
    }

    public class GUIViewMapScrollFocus : GUIDBItemView
    {
        public Vector3 focusOffset;
        public bool onlyScroll;

        public GUIViewRideSceneMap map => GUIViewRideSceneMap.instance;

        bool CheckMap()
        {
            // The map instance exists only while a map view is shown, so focus requests are
            // ignored at other times.
            if (map == null)
            {
                return false;
            }
            return true;
        }

        public void SetFocus()
        {
            if (CheckMap())
            {
                map.FocusOnItem(dbItem, false, focusOffset);
                // With onlyScroll the map scrolls to the item, but its target stays unchanged.
                if (!onlyScroll)
                {
                    map.targetItem = dbItem;
                }
            }
        }

        public void ClearFocus()
        {
            if (CheckMap())
            {
                map.FocusOnItem(dbItem, false);
                map.targetItem = null;
            }
        }
    }
}
