/*
 * Lays list elements out in a single row or column, spaced by their NGUI bounds measured relative
 * to the list. Each element's size grows by space. Sizes are summed along the arrangement axis,
 * while the other axis takes the largest size. The whole rectangle is then shifted by gridPivot,
 * and elements are placed one after another from its origin.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.NGUI {
    public class GUIListNGUIGrid : GUIList {
        public Arrangement arrangement;
        public Pivot2D gridPivot;

        public Vector2 space;

        protected override void UpdateElementsPosition(Transform[] list) {
            if(list.Length == 0) {
                return;
            }

            var rectSize = Vector2.zero;

            var elements = list
                .SelectArray(t => CreateElementBounds(t));

            bool isHorizontal = arrangement == Arrangement.Horizontal;

            if(isHorizontal) {
                rectSize.y = elements.Max(e => e.bounds.size.y);
                rectSize.x = elements.Sum(e => e.bounds.size.x);
            }
            else {
                rectSize.x = elements.Max(e => e.bounds.size.x);
                rectSize.y = elements.Sum(e => e.bounds.size.y);
            }

            var pivotOffset = Pivot2DUtils.GetPivotOffset(gridPivot);
            var origin = Vector3.zero;
            // Lerp from 0 to minus the size shifts the origin by the pivot fraction. A pivot
            // offset of 0.5 on a 300-wide row starts the row at x -150.
            origin.x = Mathf.Lerp(0, -rectSize.x, pivotOffset.x);
            origin.y = Mathf.Lerp(0, -rectSize.y, pivotOffset.y);

            var position = Vector3.zero;

            foreach(var element in elements) {
                // Keeping the gap between the transform and the bounds center places the element's
                // bounds in its slot, not its pivot.
                var centerOffset = element.transform.localPosition - element.bounds.center;

                // Half the size puts the bounds center half a slot past the running edge, so the
                // first element's near edge sits on the origin.
                var localPosition = origin + centerOffset + element.bounds.size * 0.5f;

                // The running offset is added before it grows, so each element starts where the
                // previous one ended.
                localPosition += position;
                if(isHorizontal) {
                    position.x += element.bounds.size.x;
                }
                else {
                    position.y += element.bounds.size.y;
                }

                element.transform.localPosition = localPosition;
            }
        }

        private ElementBounds CreateElementBounds(Transform target) {
            var result = new ElementBounds() {
                transform = target,
                bounds = GetElementBounds(target, transform)
            };

            // Space is added to every element, including the last, so it also widens the total
            // rectangle.
            result.bounds.size += (Vector3)space;

            return result;
        }

        private static Bounds GetElementBounds(Transform transform, Transform parent) {
            var widget = transform.GetComponent<UIWidget>();

            // Elements with their own UIWidget use its CalculateBounds. Others are measured over
            // their hierarchy by NGUIMath.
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
