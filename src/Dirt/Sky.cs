/*
 * A coroutine keeps this object at the main camera's position on every fixed step. Height is
 * flattened to zero unless useY is set. If the camera is destroyed, the outer loop waits for a new
 * main camera.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class Sky : MonoBehaviour
    {

        public bool useY;

        private void Start()
        {
            this.StartCoroutine(C_Update);
        }

        private IEnumerator C_Update()
        {
            var skyTransform = transform;

            while (true)
            {
                // wait for main camera
                while (Camera.main == null) yield return 0;

                var cameraTransform = Camera.main.transform;

                // keep the sky centred on the camera
                while (cameraTransform != null)
                {
                    var pos = cameraTransform.position;
                    // Without useY, the sky follows the camera only horizontally.
                    if (!useY)
                    {
                        pos.y = 0;
                    }
                    skyTransform.position = pos;

                    // Updates on fixed-step timing rather than every rendered frame.
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }
}
