/*
 * Draws a segmented progress bar from prefab copies set in a straight line. Slots below now use
 * the active prefab, and slots from now up to max use the inactive prefab. Each UpdateProgress
 * call builds the elements container again before adding clones.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIDiscreteProgressBar : MonoBehaviour {
        [SerializeField] private GameObject _activeElementPrefab;
        [SerializeField] private GameObject _inactiveElementPrefab;
        [SerializeField] private float _deltaX = 100;
        [SerializeField] private float _deltaY;

        private Transform _root;

        public void UpdateProgress(int now, int max) {
            // _root is passed by reference and refreshed here, so every clone below is parented to
            // the current elements container.
            TransformUtils.RecreateChild(transform, ref _root, "elements");

            // A missing prefab just leaves its slots empty; the other kind is still placed at its
            // own indices.
            if(_activeElementPrefab != null) {
                for(int i = 0; i < now; i++) {
                    var element = ObjectUtils.Clone(_activeElementPrefab).transform;
                    TransformUtils.ResetPRS(element, _root);

                    element.localPosition = GetElementPosition(i);
                }
            }

            if(_inactiveElementPrefab != null) {
                // When now is at or above max, this loop adds no inactive elements.
                for(int i = now; i < max; i++) {
                    var element = ObjectUtils.Clone(_inactiveElementPrefab).transform;
                    TransformUtils.ResetPRS(element, _root);

                    element.localPosition = GetElementPosition(i);
                }
            }
        }

        private Vector3 GetElementPosition(int index) {
            // Slot i sits i steps from the origin. With _deltaX 100 and _deltaY 0, index 3 lands
            // at (300, 0).
            return new Vector3(index * _deltaX, index * _deltaY, 0.0f);
        }
    }
}
