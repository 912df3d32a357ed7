/*
 * Keeps the screen safe-zone margins and the shared offsets in PlacementUtils in step, and makes
 * placement panels refresh when those margins or the screen size change. Awake copies the offsets
 * into PlacementUtils. While the component is enabled, a UICamera screen-resize event copies them
 * again and marks every registered PlacementPanel for a deferred update. UpdateScreenOffsets
 * stores new margins but only pushes them and requests a refresh when the resulting safe rectangle
 * differs from the previous one.
 */
#pragma warning disable 0649

using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUISafeZoneManager : MonoBehaviour
    {
        public float leftOffset;
        public float rightOffset;
        public float topOffset;
        public float bottomOffset;

        private Rect _safeZoneRect;

        private void Awake()
        {
            UpdateScreenSize();
        }

        private void OnEnable()
        {
            UICamera.onScreenResize += OnScreenResize;
        }

        private void OnDisable()
        {
            UICamera.onScreenResize -= OnScreenResize;
        }

        private Rect GetSafeZoneRect()
        {
            // The max corner is measured from the min corner's side, so both margins of an axis
            // are subtracted; for example, width 1000 with left 20 and right 30 gives xMin 20 and
            // xMax 950.
            return Rect.MinMaxRect(leftOffset, topOffset, Screen.width  - leftOffset - rightOffset,
                                                          Screen.height - topOffset  - bottomOffset);
        }

        public void UpdateScreenSize()
        {
            _safeZoneRect                     = GetSafeZoneRect();
            PlacementUtils.screenLeftOffset   = leftOffset;
            PlacementUtils.screenRightOffset  = rightOffset;
            PlacementUtils.screenBottomOffset = bottomOffset;
            PlacementUtils.screenTopOffset    = topOffset;
        }

        public void OnScreenResize()
        {
            UpdateScreenSize();
            // Offsets are pushed into PlacementUtils first, so the panels read the new margins
            // when they later recompute their bounds.
            UpdatePlacements();
        }

        public void UpdatePlacements()
        {
            // Passing false defers the work: each panel only marks itself and updates at the end
            // of the frame, so several calls in one frame cost a single update.
            PlacementPanel.UpdateAll(false);
        }

        public void UpdateScreenOffsets(float leftOffset, float rightOffset, float topOffset, float bottomOffset)
        {
            // This is computed from the fields before they are overwritten, so it reflects the old
            // margins rather than the cached _safeZoneRect.
            Rect oldZone = GetSafeZoneRect();
            this.leftOffset = leftOffset;
            this.rightOffset = rightOffset;
            this.topOffset = topOffset;
            this.bottomOffset = bottomOffset;
            _safeZoneRect = GetSafeZoneRect();
            // Every offset feeds either a min or a max coordinate, so any change to an offset
            // changes the rectangle. Identical values skip the refresh.
            if (oldZone != _safeZoneRect)
            {
                UpdateScreenSize();
                UpdatePlacements();
            } 
        }
    }
}
