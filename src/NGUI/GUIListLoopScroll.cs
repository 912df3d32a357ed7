/*
 * Makes a GUIListGrid inside an NGUI scroll view wrap around without end. On each list change it
 * records every item's start position and the scroll fraction of that position within the list's
 * extent. Every LateUpdate it turns the panel's clip offset into the same fraction and moves each
 * item by whole list sizes, so the items keep following the view. Components are found once in
 * Awake, and the listChanged subscription only lasts while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.NGUI {
    public class GUIListLoopScroll : MonoBehaviour {
        private GUIListGrid _list;
        private UIPanel _panel;
        private UIScrollView _scrollView;

        private Bounds _bounds;
        private Vector2 _listSize;

        private Vector2 _scroll;

        private List<ElementData> _elements = new List<ElementData>();

        private void Awake() {
            _list = GetComponent<GUIListGrid>();
            _panel = GetComponentInParent<UIPanel>();
            _scrollView = GetComponentInParent<UIScrollView>();
        }

        private void OnEnable() {
            _list.listChanged += OnListChanged;
        }

        private void OnDisable() {
            _list.listChanged -= OnListChanged;
        }

        private void OnListChanged() {
            _elements.Clear();

            // An empty list leaves _elements empty, which turns LateUpdate into a no-op.
            if(!_list.currentListItems.Any()) {
                return;
            }

            // Bounds and size are taken at the same time as the start positions, so all stored
            // fractions share one frame of reference.
            _bounds = _scrollView.bounds;
            _listSize = GetListSize();

            foreach(var t in _list.currentListItems.Select(i => i.transform)) {
                var localPosition = t.localPosition;
                _elements.Add(new ElementData() {
                    root = t,
                    startPosition = localPosition,
                    startScroll = GetScroll(localPosition, _bounds.center, _listSize)
                });
            }
        }

        private void LateUpdate() {
            if(_elements.Count == 0) {
                return;
            }

            Vector2 center = _bounds.center;

            _scroll = GetScroll(_panel.clipOffset, center, _listSize);

            foreach(var e in _elements) {
                var start = e.startScroll;
                // Delta is how many list sizes the view has moved since this item's start, along
                // each axis.
                var delta = new Vector2(_scroll.x - start.x, _scroll.y - start.y);

                // Whole wraps come from rounding: a delta of 1.4 moves the item one list width,
                // and 1.6 moves it two.
                float x = e.startPosition.x + _listSize.x * Mathf.RoundToInt(delta.x);
                float y = e.startPosition.y + _listSize.y * Mathf.RoundToInt(delta.y);

                e.root.localPosition = new Vector3(x, y);
            }
        }

        private static Vector2 GetScroll(Vector2 offset, Vector2 center, Vector2 size) {
            var origin = center - size * 0.5f;
            // Measures an offset in list sizes from the list's lower-left corner. With center 0
            // and size 200, the origin is -100, so offset 50 maps to 0.75.
            return new Vector2((offset.x - origin.x) / size.x, (offset.y - origin.y) / size.y);
        }

        private Vector2 GetListSize() {
            // The extent is the span of item positions plus one cell. Items at x 0 and 300 with
            // cellWidth 100 give a width of 400.
            var positions = _list.currentListItems.Select(i => i.transform.localPosition).ToLinkedList();

            return new Vector2(
                positions.Max(p => p.x) - positions.Min(p => p.x) + _list.cellWidth,
                positions.Max(p => p.y) - positions.Min(p => p.y) + _list.cellHeight
            );
        }

        /// <summary>
        /// Snapshot per item, taken on list change and read each LateUpdate.
        /// </summary>
        private class ElementData {
            public Transform root;
            public Vector3 startPosition;
            public Vector2 startScroll;
        }
    }
}
