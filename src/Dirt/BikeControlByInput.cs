/*
 * Maps groups of keyboard keys to ride inputs and keeps them registered with RideInput only while
 * this component is enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeControlByInput : MonoBehaviour
    {
        [System.Serializable]
        public class InputKey : IRideInputKey
        {
            public RideInputKeyInfo info;
            public KeyCode[] keys;

            RideInputKeyInfo IRideInputKey.info
            {
                get { return this.info; }
            }

            /// <summary>
            /// Any held key gives 1f and none gives 0f, so the value is never in between.
            /// </summary>
            float IRideInputKey.value
            {
                get
                {
                    if (pressed)
                        return 1f;
                    else
                        return 0f;
                }
            }

            /// <summary>
            /// Polls Input.GetKey each time it is read and stops at the first held key. An empty
            /// keys array gives false.
            /// </summary>
            public bool pressed
            {
                get{
                    for (int i = 0; i < keys.Length; i++) {
                        var input = keys[i];
                        if (Input.GetKey(input))
                            return true;
                    }
                    return false;
                }
            }
        }

        public InputKey[] inputKeys;

        void OnEnable()
        {
            ArrayUtils.ForEach(inputKeys, (InputKey k) => {
                RideInput.AddInputKey(k);
            });
        }
        /// <summary>
        /// Mirrors OnEnable so that a disabled component stops feeding its keys to RideInput.
        /// </summary>
        void OnDisable()
        {
            ArrayUtils.ForEach(inputKeys, (InputKey k) => {
                RideInput.RemoveInputKet(k);
            });
        }
    }
}
