/*
 * Static helpers that compute the bounds used to size and place UI elements, plus the safe-zone
 * margins those bounds respect. CalculateBounds picks one of several strategies from a
 * PlacementData: the screen, a clipping panel, the source's own children, a label's printed text,
 * or general widget or object bounds. Screen bounds are centered on zero and scaled into UIRoot
 * units. A panel's bounds are measured in the source's local space; the other cases are relative
 * to the source's parent.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public static class PlacementUtils
    {
        /// <summary>
        /// These four margins are in screen pixels, are written by GUISafeZoneManager, and are read
        /// only by CalcualteScreenBounds.
        /// </summary>
        public static float screenLeftOffset;
        public static float screenRightOffset;
        public static float screenTopOffset;
        public static float screenBottomOffset;

        public static int ToPixels(float value, bool pixelPerfect)
        {
            if (pixelPerfect)
            {
                // Adding 0.45 before rounding pushes most fractions upward: 10.1 becomes 10.55 and
                // rounds to 11, while 10.04 becomes 10.49 and stays 10.
                value += 0.45f;
            }
            return Mathf.RoundToInt(value);
        }

        public static Bounds CalculateBounds(PlacementData data)
        {
            var selfSize    = data.self;
            var panel       = data.panel;
            // A panel that does not clip has no useful rectangle, so it is treated like the
            // screen.
            var useScreen   = data.useScreen || (panel != null && panel.clipping == UIDrawCall.Clipping.None);
            if (useScreen)
            {
                // The UIRoot lookup starts from the placed element (target), so this also works
                // when source is null.
                return CalcualteScreenBounds(data.target, data.screenOffsetScale);
            }
            
            var transform   = data.source;
            var widget      = data.widget;
            var relateTo    = transform.parent;
            // A root object has no parent, so its bounds are measured in its own space.
            if (relateTo == null)
            {
                relateTo    = transform;
            }
            if (panel != null)
            {
                return CalculatePanelBounds(panel, transform, data.screenOffsetScale);
            }
            Bounds target;
            // When an element measures itself, only its active children count, relative to itself;
            // its own widget rectangle is not included.
            if (selfSize)
            {
                target = CalculateChildrenBounds(transform, transform);
            }
            else if (widget != null)
            {
                target = CalculateWidgetBounds(widget, transform, relateTo);
            }
            else
            {
                target = CalculateObjectBounds(transform, relateTo);
            }
            return target;
        }

        public static Bounds CalculateChildrenBounds(Transform target, Transform relativeTo)
        {
            // With no active children, the result stays a zero-size box at the origin.
            var result = new Bounds(Vector3.zero, Vector3.zero);
            var childCount = target.childCount;
            bool inited = false;
            for (int i = 0; i < childCount; i++)
            {
                var child = target.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Bounds childBounds = CalculateObjectBounds(child, relativeTo);
                // The first active child seeds the result, so the origin is not pulled into the
                // bounds as it would be by encapsulating the initial empty box.
                if (!inited)
                {
                    result = childBounds;
                    inited = true;
                }
                else
                {
                    result.Encapsulate(childBounds);
                }
            }
            return result;
        }

        private static Bounds CalculateObjectBounds(Transform transform, Transform relativeTo)
        {
            var otherWidget = transform.GetComponent<UIWidget>();
            if (otherWidget != null)
            {
                return CalculateWidgetBounds(otherWidget, transform, relativeTo);
            }
            return NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, false, false);
        }

        private static Bounds CalculateWidgetBounds(UIWidget widget, Transform transform, Transform relativeTo)
        {
            var label = widget as UILabel;
            if (label != null)
            {
                return CalculateLabelBounds(label, transform, relativeTo);
            }
            return NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, false, false);
        }

        private static Bounds CalculateLabelBounds(UILabel label, Transform transform, Transform relativeTo)
        {
            var localBounds  = NGUIMath.CalculateRelativeWidgetBounds(relativeTo, transform, false, false);
            // A label's widget rectangle can be larger than its text, so the bounds are shrunk to
            // the printed size.
            var trueSize     = (Vector3)label.printedSize;
            var diff         = localBounds.size - trueSize;
            var pivotOffset  = label.pivotOffset;
            // The shift keeps the pivot side fixed. For a left pivot, width 200 and printed width
            // 120, the difference is 80 and the center moves −40, so the left edge stays where it
            // was.
            localBounds.center += new Vector3((pivotOffset.x - 0.5f) * diff.x, (pivotOffset.y - 0.5f) * diff.y);
            localBounds.size    = trueSize;
            return localBounds;
        }

        private static Bounds CalcualteScreenBounds(Transform transform, Vector2 screenOffsetScale)
        {
            var root = NGUITools.FindInParents<UIRoot>(transform);
            var rect = new Rect(0, 0, Screen.width, Screen.height);
            var size = new Vector3(rect.width, rect.height);
            var center = new Vector3(0, 0);
            // For example, screen width 1000 with left 40, right 0 and scale 1 gives width 960,
            // with the center shifted +20 toward the unobstructed side.
            size.x -= (screenLeftOffset + screenRightOffset) * screenOffsetScale.x;
            size.y -= (screenBottomOffset + screenTopOffset) * screenOffsetScale.y;
            center.x += (screenLeftOffset - screenRightOffset) * 0.5f * screenOffsetScale.x;
            center.y += (screenBottomOffset - screenTopOffset) * 0.5f * screenOffsetScale.y;
            // This converts pixels into the root's virtual units; activeHeight 720 on a 1440-pixel
            // screen gives 0.5. Without a UIRoot, pixels are used unchanged.
            float scale = root == null ? 1 : (float)root.activeHeight/Screen.height;
            return new Bounds(center * scale, size * scale);
        }

        private static Bounds CalculatePanelBounds(UIPanel panel, Transform transform, Vector2 screenOffsetScale)
        {
            if (panel.clipping == UIDrawCall.Clipping.None)
            {
                return CalcualteScreenBounds(transform, screenOffsetScale);
            }
            // The panel's world corners are brought into the source's local space, and their
            // per-axis min and max form an axis-aligned box.
            var toLocal = transform.worldToLocalMatrix;
            var worldCorners = panel.worldCorners;
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < worldCorners.Length; i++)
            {
                var localCorner = toLocal.MultiplyPoint3x4(worldCorners[i]);
                if (localCorner.x > max.x) max.x = localCorner.x;
                if (localCorner.y > max.y) max.y = localCorner.y;
                if (localCorner.z > max.z) max.z = localCorner.z;
                if (localCorner.x < min.x) min.x = localCorner.x;
                if (localCorner.y < min.y) min.y = localCorner.y;
                if (localCorner.z < min.z) min.z = localCorner.z;
            }
            // A box starting at min with zero size, then grown to include max, spans exactly min
            // to max.
            var bounds = new Bounds(min, Vector3.zero);
            bounds.Encapsulate(max);
            return bounds; 
        }

        /// <summary>
        /// Bundles what CalculateBounds needs. The widget and panel lookups happen once at
        /// construction, while screenOffsetScale stays writable so callers can set it before each
        /// calculation.
        /// </summary>
        public class PlacementData
        {
            public readonly Transform target;
            public readonly UIPanel panel;
            public readonly Transform source;
            public readonly UIWidget widget;
            public readonly bool useScreen;
            public Vector2 screenOffsetScale;

            public PlacementData(Transform source, Transform target, bool useScreen)
            {
                this.source = source;
                this.target = target;
                this.useScreen = useScreen;
                // With a null source, widget and panel stay null, so only the screen path in
                // CalculateBounds can handle it.
                if (source != null)
                {
                    widget = source.GetComponent<UIWidget>();
                    panel = source.GetComponent<UIPanel>();
                }
            }

            public bool self { get { return target == source; } }
        }
    }
}
