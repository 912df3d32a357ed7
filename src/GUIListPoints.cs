/*
 * Moves each list element onto a point transform, parenting and resetting it there.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix {
    public class GUIListPoints : GUIList {
        public Transform[] points;

        protected override void UpdateElementsPosition(Transform[] list) {
            // The warning is only for elements with nowhere to go; an empty list with no points
            // just returns.
            if(!points.Any() && list.Any()) {
                this.LogWarning("No points");
                return;
            }

            for(int i = 0; i < list.Length; i++) {
                // Elements wrap around the points: with 3 points, index 4 goes to points[1].
                SetPosition(list[i], points[i % points.Length]);
            }
        }

        private void SetPosition(Transform element, Transform point) {
            TransformUtils.ResetPRS(element, point);
        }
    }
}
