/*
 * Arranges list elements evenly on a circle of the given radius. It starts at the top and runs
 * clockwise, and each element is turned by its share of a full turn.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIListRound : GUIList {
        public float radius;

        protected override void UpdateElementsPosition(Transform[] list) {
            for(int i = 0; i < list.Length; i++) {
                var e = list[i];
                // With 4 elements, index 1 gives a = 0.25. That puts it at (radius, 0) with a z
                // rotation of -90 degrees.
                float a = i / (float)list.Length;
                float value = 2 * Mathf.PI * a;

                var position = Vector3.zero;
                var euler = Vector3.zero;

                float sin = Mathf.Sin(value);
                float cos = Mathf.Cos(value);

                position.x = sin * radius;
                position.y = cos * radius;

                euler.z = -360 * a;

                e.localPosition = position;
                e.localEulerAngles = euler;
            }
        }
    }
}
