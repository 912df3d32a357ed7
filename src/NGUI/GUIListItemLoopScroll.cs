/*
 * Listens to the reposition event of the GUIListItem on the same object, while enabled. On each
 * reposition it stores the bounds of the nearest UIScrollView above the item's list, plus the
 * item's current local position, and sets _updated. Update returns at once while _updated is
 * false.
 */
using UnityEngine;

namespace Vellatix.NGUI {
    public class GUIListItemLoopScroll : MonoBehaviour
    {
        private GUIListItem _listItem;
        [SerializeField] private Vector3 _targetPosition;

        private bool _updated;
        private Bounds _bounds;
        private Vector3 _startPosition;
        private UIPanel _panel;

        private void Awake() {
            // OnEnable subscribes through _listItem, so a GUIListItem must be on the same object.
            _listItem = GetComponent<GUIListItem>();
        }

        private void OnEnable() {
            _listItem.reposition += OnReposition;
        }

        private void OnDisable() {
            _listItem.reposition -= OnReposition;
        }

        private void OnReposition() {
            var scroll = _listItem.list.GetComponentInParent<UIScrollView>();
            _bounds = scroll.bounds;
            _startPosition = transform.localPosition;
            _updated = true;
        }

        private void Update() {
            if(!_updated) {
                return;
            }

        }
    }
}
