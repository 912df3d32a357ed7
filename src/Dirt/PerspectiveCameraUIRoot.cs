/*
 * Scales this object uniformly to distance × tan(fov/2), which is half the height the perspective
 * camera sees at this object's distance. It runs at Start and also in edit mode.
 */
#pragma warning disable 0649

using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class PerspectiveCameraUIRoot : MonoBehaviour
    {
        public Camera camera;

        private void Start()
        {
            Reset();
        }

        public void Reset()
        {
            float distanceToPlane = Vector3.Distance(camera.transform.position, transform.position);
            float halfFov = camera.fieldOfView * 0.5f;
            // For example, distance 10 with a 90° field of view gives tan(45°) = 1, so the scale
            // is 10.
            float sizeAtDistance = distanceToPlane * Mathf.Tan(halfFov * Mathf.Deg2Rad);
            transform.localScale = Vector3.one * sizeAtDistance;
        }
    }
}
