/*
 * Reports a camera's pixel width and height; when no camera is assigned, the first GetSize finds
 * one on this object or its parents.
 */
using UnityEngine;

namespace Vellatix {
    public class SizeSourceCamera : SizeSource {
        [SerializeField]
        protected Camera sourceCamera;

        protected override void Initialize () {
            base.Initialize ();

            if (sourceCamera == null) {
                sourceCamera = transform.GetComponentInParent<Camera> ();
            }
        }

        public override Vector2 OnGetSize () {
            return new Vector2 (sourceCamera.pixelWidth, sourceCamera.pixelHeight);
        }
    }
}
