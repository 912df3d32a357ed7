/*
 * Reports a size whose height is the UI root's active height and whose width follows the camera's
 * pixel aspect ratio. Missing references are found among children of GUI.instance's transform on
 * the first GetSize.
 */
using UnityEngine;

namespace Vellatix.NGUI {
    [ExecuteInEditMode]
    public class SizeSourceUI : SizeSourceCamera {
        [SerializeField]
        protected UIRoot sourceUIRoot;

        protected override void Initialize () {
            if (sourceUIRoot == null) {
                sourceUIRoot = GetSourceTransform ().GetComponentInChildren<UIRoot> ();
            }

            if (sourceCamera == null) {
                sourceCamera = GetSourceTransform ().GetComponentInChildren<Camera> ();
            }
        }

        private static Transform GetSourceTransform () {
            return GUI.instance.transform;
        }

        public override Vector2 OnGetSize () {
            // Multiplying by 1.0f first makes the division use floats. Example: a 1920×1080 camera
            // gives aspect 1.777…, and an activeHeight of 720 gives the size (1280, 720).
            float aspect = 1.0f * sourceCamera.pixelWidth / sourceCamera.pixelHeight;
            int height = sourceUIRoot.activeHeight;
            return new Vector2 (aspect * height, height);
        }
    }
}
