using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.NGUI {
    public class GUIListNGUIGrid : GUIList {
        public Arrangement arrangement;
        public Pivot2D gridPivot;

        public Vector2 space;

        /// <summary>
        /// Lays items one after another along the arrangement axis, then shifts the block by the
        /// pivot.
        /// </summary>
        protected override void UpdateElementsPosition(Transform[] list) {
            if(list.Length == 0) {
                return;
            }

            var rectSize = Vector2.zero;

            var rows = list
                .SelectArray(t => CreateElementBounds(t));

            bool isHorizontal = arrangement == Arrangement.Horizontal;

            if(isHorizontal) {
                // Horizontal: tallest item sets height, summed widths set length; vertical swaps
                // axes.
                rectSize.y = rows.Max(e => e.bounds.size.y);
                rectSize.x = rows.Sum(e => e.bounds.size.x);
            }
            else {
                rectSize.x = rows.Max(e => e.bounds.size.x);
                rectSize.y = rows.Sum(e => e.bounds.size.y);
            }

            var pivotOffset = Pivot2DUtils.GetPivotOffset(gridPivot);
            var r = Vector3.zero;
            // Pivot offset 0 keeps the origin, 1 shifts it back by the full size.
            r.x = Mathf.Lerp(0, -rectSize.x, pivotOffset.x);
            r.y = Mathf.Lerp(0, -rectSize.y, pivotOffset.y);

            var position = Vector3.zero;

            foreach(var row in rows) {
                // Corrects for items whose bounds centre is not at their transform origin.
                var centerOffset = row.transform.localPosition - row.bounds.center;

                var localPosition = r + centerOffset + row.bounds.size * 0.5f;

                // Position holds the running sum of previous sizes along the arrangement axis.
                localPosition += position;
                if(isHorizontal) {
                    position.x += row.bounds.size.x;
                }
                else {
                    position.y += row.bounds.size.y;
                }

                row.transform.localPosition = localPosition;
            }
        }

        private ElementBounds CreateElementBounds(Transform target) {
            var result = new ElementBounds() {
                transform = target,
                bounds = GetElementBounds(target, transform)
            };

            // Spacing is added to each item's size, so it is included in layout totals too.
            result.bounds.size += (Vector3)space;

            return result;
        }

        private static Bounds GetElementBounds(Transform transform, Transform parent) {
            var widget = transform.GetComponent<UIWidget>();

            // Uses the widget's own bounds when present, otherwise bounds of all widgets under the
            // item.
            return widget != null ?
                widget.CalculateBounds(parent) :
                NGUIMath.CalculateRelativeWidgetBounds(parent, transform);
        }

        private class ElementBounds {
            public Transform transform;
            public Bounds bounds;
            public Vector3 position;
        }

        private class RowData {
            public Vector2 start;
            public Vector2 size;

            public List<ElementBounds> elements = new List<ElementBounds>();
        }

        public enum Arrangement {
            Horizontal,
            Vertical
        }
    }
}
