/*
 * Placement element that resizes a UIPanel's clip region to the bounds of a source transform, or
 * of the screen. The bounds are multiplied by sizeScale, offset by sizeDelta and rounded to whole
 * pixels, and only the axes chosen by sizeType are applied; rotate swaps the axes.
 */
#pragma warning disable 0649

using UnityEngine;

namespace Vellatix.Dirt
{
    [RequireComponent(typeof(UIPanel))]
    public class PlacementElementUIPanel : PlacementElement
    {
        [Header("Size")]
        
        public bool                  useScreenSize;
        public Vector2               sizeScale       = Vector2.one;
        public Vector2               sizeDelta       = Vector2.zero;
        public Transform             sizeSource;
        public SizeType              sizeType;
        public bool                  rotate;

        private Transform            _transform;
        private UIPanel              _panel;
        private PlacementUtils.PlacementData _sizeSource;

        public override void FindComponents()
        {
            _transform  = transform;
            _panel      = GetComponent<UIPanel>();
            // The source data is captured here, so a new sizeSource or useScreenSize value only
            // takes effect after FindComponents runs again.
            _sizeSource = new PlacementUtils.PlacementData(sizeSource, _transform, useScreenSize);
        }

        public override void UpdatePlacement()
        {
            UpdateSize();
        }

        private void UpdateSize()
        {
            // Unlike the widget element, a sizeSource is required here even when useScreenSize is
            // set.
            if (sizeSource == null || sizeType == SizeType.None)
            {
                return;
            }
            bool horizontal             = sizeType.IsFlag(SizeType.Horizontal);
            bool vertical               = sizeType.IsFlag(SizeType.Vertical);
            var bounds                  = PlacementUtils.CalculateBounds(_sizeSource);
            // Rounding is always pixel-perfect here. For example, bounds width 200 with scale 0.5
            // and delta 10 gives 110, and ToPixels(110) returns 110.
            int panelWidth              = PlacementUtils.ToPixels(bounds.size.x * sizeScale.x + sizeDelta.x, true);
            int panelHeight             = PlacementUtils.ToPixels(bounds.size.y * sizeScale.y + sizeDelta.y, true);

            if (rotate)
            {
                // Rotating swaps both the flags and the values. Horizontal with rotate on
                // therefore writes the source's scaled width into the region's height.
                CommonUtils.Swap(ref horizontal, ref vertical);
                CommonUtils.Swap(ref panelWidth, ref panelHeight);
            }
            
            // The z and w components of the clip region hold its width and height; x and y are
            // kept unchanged.
            Vector4 region = _panel.baseClipRegion;
            if (horizontal)
            {
                region.z = panelWidth;
            }
            if (vertical)
            {
                region.w = panelHeight;
            }
            _panel.baseClipRegion = region;
        }

        /// <summary>
        /// Both is the combination of the Horizontal and Vertical flags, so each of its flag checks
        /// succeeds.
        /// </summary>
        public enum SizeType
        {
            None        = 0,
            Horizontal  = 1,
            Vertical    = 2,
            Both        = 3
        }
    }
}
