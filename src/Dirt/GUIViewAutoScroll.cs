/*
 * While the view is shown, this scrolls the UIScrollView on the same object every frame, at speed
 * units per second. Scrolling only happens when the content is larger than the panel along an axis
 * the scroll view may move on; otherwise the scroll position is reset. Each show restarts the
 * coroutine, and the loop ends once showed becomes false.
 */
#pragma warning disable 0649

using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewAutoScroll : GUIView
    {
        public float speed;
        private UIScrollView _scroll;
        
        public Vector2 panelSize { get { return _scroll.panel.GetViewSize(); } }

        public Vector2 boundsSize { get { return _scroll.bounds.size; } }

        public bool canScroll { get { return canScrollHorizontally || canScrollVertically; } }

        /// <summary>
        /// Content that fits inside the visible area cannot scroll, even if horizontal movement is
        /// enabled.
        /// </summary>
        public bool canScrollHorizontally { get { return _scroll.canMoveHorizontally && boundsSize.x > panelSize.x; } }

        public bool canScrollVertically { get { return _scroll.canMoveVertically && boundsSize.y > panelSize.y; } }

        private void Awake()
        {
            _scroll = GetComponent<UIScrollView>();
        }
        
        private IEnumerator C_Update()
        {
            while (showed)
            {
                if (canScroll)
                {
                    // Multiplying by the frame time keeps the scroll rate independent of the frame
                    // rate.
                    _scroll.Scroll(speed * Time.deltaTime);
                }
                else
                {
                    // Snaps the content back into place when it cannot scroll, for example after
                    // it shrinks below the panel size.
                    _scroll.ResetPosition();
                }
                yield return 0;
            }
        }

        protected override void OnShow()
        {
            this.RestartCoroutine(C_Update);
        }
    }
}
