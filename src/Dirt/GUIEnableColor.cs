/*
 * Tints the listed widgets by this component's state. They take the active color while it is
 * enabled and the inactive color once it is disabled. ExecuteInEditMode makes the tint switch in
 * the editor as well.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    [ExecuteInEditMode]
    public class GUIEnableColor : MonoBehaviour
    {
        [SerializeField] private UIWidget[] _widgets;
        [SerializeField] private Color _activeColor = Color.white;
        [SerializeField] private Color _inactiveColor = Color.black;

        public void SetActive(bool active) {
            var color = active ? _activeColor : _inactiveColor;
            // A null array is skipped, and any widget in it gets the same color.
            if(_widgets != null) {
                _widgets.ForEach(w => w.color = color);
            }
        }

        private void OnEnable() {
            SetActive(true);
        }

        private void OnDisable() {
            SetActive(false);
        }
    }
}
