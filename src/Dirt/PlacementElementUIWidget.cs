/*
 * Placement element that sizes a UIWidget and positions it next to the bounds of an anchor source
 * or the screen. The size is applied before the anchor because the position depends on the
 * widget's current width and height. Both sources are captured as PlacementData in FindComponents.
 * The position is computed in the source's parent space and converted into the space of
 * anchorRelative's parent, or this object's parent.
 */
#pragma warning disable 0649

using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(UIWidget))]
    public class PlacementElementUIWidget : PlacementElement
    {
        [Header("Anchor source")]
        public bool                  useScreenAnchor;
        public Transform             anchorSource;
        /// <summary>
        /// Multiplier for the safe-zone margins when the anchor bounds come from the screen; 0
        /// ignores the margins.
        /// </summary>
        public Vector2               screenOffsetScaleOnAncor;

        [Header("Anchor settings")]
        public Pivot2D               anchorType;
        public bool                  anchorPixelPerfect = true;
        public Vector2               anchorRelativeOffset = Vector2.zero;
        public Vector2               anchorWidgetScale    = Vector2.one;
        public Vector2               anchorDelta          = Vector2.zero;
        /// <summary>
        /// Only its parent matters: the final position is expressed in that parent's local space.
        /// </summary>
        public Transform             anchorRelative;

        [Header("Size source")]
        public bool                  useScreenSize;
        public Transform             sizeSource;
        /// <summary>
        /// Multiplier for the safe-zone margins when the size bounds come from the screen.
        /// </summary>
        public Vector2               screenOffsetScaleOnSize;

        [Header("Size settings")]
        public SizeType              sizeType            = SizeType.None;
        public Vector2               sizeScale           = Vector2.one;
        public Vector2               sizeDelta           = Vector2.zero;
        public bool                  sizePixelPerfect    = true;
        public bool                  rotate;

        private UIWidget             _widget;
        private Transform            _transform;
        private PlacementUtils.PlacementData _acnhorSource;
        private PlacementUtils.PlacementData _sizeSource;

        public override void FindComponents()
        {
            _transform    = transform;
            _widget       = GetComponent<UIWidget>();
            _acnhorSource = new PlacementUtils.PlacementData(anchorSource, _transform, useScreenAnchor);
            _sizeSource   = new PlacementUtils.PlacementData(sizeSource, _transform, useScreenSize);
        }

        public override void UpdatePlacement()
        {
            // Order matters: UpdateAnchor reads _widget.width and height, which UpdateSize may
            // just have changed.
            UpdateSize();
            UpdateAnchor();
        }

        private void UpdateSize()
        {
            // && binds tighter than ||, so this skips when there is neither a screen nor a source,
            // or when no axis is selected.
            if (!useScreenSize && sizeSource == null || sizeType == SizeType.None)
            {
                return;
            }
            bool horizontal             = sizeType.IsFlag(SizeType.Horizontal);
            bool vertical               = sizeType.IsFlag(SizeType.Vertical);
            // The multiplier is copied on every call, so inspector edits apply without calling
            // FindComponents again.
            _sizeSource.screenOffsetScale = screenOffsetScaleOnSize;
            var bounds                  = PlacementUtils.CalculateBounds(_sizeSource);
            int width                   = PlacementUtils.ToPixels(bounds.size.x * sizeScale.x + sizeDelta.x, sizePixelPerfect);
            int height                  = PlacementUtils.ToPixels(bounds.size.y * sizeScale.y + sizeDelta.y, sizePixelPerfect);
            if (rotate)
            {
                CommonUtils.Swap(ref horizontal, ref vertical);
                // As in the panel element, the flags and values swap together, so a Horizontal
                // choice sets the widget's height from the source's width.
                CommonUtils.Swap(ref width, ref height);
            }
            if (horizontal)
            {
                _widget.width = width;
            }
            if (vertical)
            {
                _widget.height = height;
            }
        }

        private void UpdateAnchor()
        {
            // Same precedence as in UpdateSize: skip when there is no source, or when the anchor
            // type is None.
            if (!useScreenAnchor && anchorSource == null || anchorType == Pivot2D.None)
            {
                return;
            }
            var bounds = GetAnchorBounds();
            var rect = new Rect
            {
                x      = bounds.min.x,
                y      = bounds.min.y,
                width  = bounds.size.x,
                height = bounds.size.y
            };
            Vector2 pivot = _widget.pivotOffset;
            Vector2 size  = new Vector2(_widget.width, _widget.height);
            if (rotate)
            {
                // For a rotated widget, the pivot is mirrored vertically and then its axes are
                // swapped. For example, pivot (1, 1) becomes (1, 0) and then (0, 1).
                pivot.y = -pivot.y + 1;
                CommonUtils.Swap(ref size.x, ref size.y);
                CommonUtils.Swap(ref pivot.x, ref pivot.y);
            }
            size = Vector2.Scale(size, anchorWidgetScale);
            Vector2 vposition    = anchorType.GetPivotOffset();
            Vector3 newPos       = Vector3.zero;
            // This term places the widget on the outer side of the chosen edge. With anchor Left
            // (vposition.x 0), pivot.x 0.5 and width 100, it gives −50, so the widget's right edge
            // lands on rect.xMin. With Center (0.5), the term is 0 and the widget is centered.
            newPos.x += (pivot.x - (1 - vposition.x)) * size.x;
            newPos.y += (pivot.y - (1 - vposition.y)) * size.y;
            newPos.x += Mathf.Lerp(rect.xMin, rect.xMax, vposition.x);
            newPos.y += Mathf.Lerp(rect.yMin, rect.yMax, vposition.y);
            // anchorRelativeOffset is a fraction of the source bounds; for example, 0.1 on a
            // 300-wide source moves the widget 30 units.
            newPos.x += rect.width  * anchorRelativeOffset.x;
            newPos.y += rect.height * anchorRelativeOffset.y;
            newPos.x += anchorDelta.x;
            newPos.y += anchorDelta.y;

            SetPosition(newPos);
        }

        private void SetPosition(Vector3 v)
        {
            // The computed point is treated as local to the anchor source's parent, or to this
            // object's parent when no source is set. The point is converted to world space and
            // then into the target parent's space.
            Transform tr = anchorSource != null ? anchorSource : _transform;
            Transform sourceParent = tr.parent;
            if (sourceParent != null)
            {
                v = sourceParent.TransformPoint(v);
            }
            Transform targetParent = anchorRelative != null ? anchorRelative.parent : _transform.parent;
            if (targetParent != null)
            {
                v = targetParent.InverseTransformPoint(v);
            }
            // Only x and y come from the anchoring; the current local depth is kept.
            v.z = _transform.localPosition.z;
            if (anchorPixelPerfect)
            {
                // Rounds to the nearest half unit; for example, 3.3 becomes Round(6.6) × 0.5 =
                // 3.5.
                v.x = Mathf.Round(v.x * 2) * 0.5f;
                v.y = Mathf.Round(v.y * 2) * 0.5f;
            }
            _transform.localPosition = v;
        }

        private Bounds GetAnchorBounds()
        {
            // Anchoring to itself yields empty bounds at the origin, so only offsets, pivot terms
            // and the delta position the widget.
            if (_acnhorSource.source == _transform)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            _acnhorSource.screenOffsetScale = screenOffsetScaleOnAncor;
            return PlacementUtils.CalculateBounds(_acnhorSource);
        }

        public enum SizeType
        {
            None       = 0,
            Horizontal = 1,
            Vertical   = 2,
            Both       = 3
        }
    }
}
