/*
 * Refresh clears existing children, clones the assigned prefab through the pool and passes the
 * clone to ResetPRS with this transform. Refresh sets _started, so Start skips its own Refresh if
 * one has already run.
 */
using Vellatix.Pool;
using UnityEngine;

namespace Vellatix {
    public class PrefabLoader : MonoBehaviour {
        public GameObject prefab;
        private bool _started = false;

        void Start()
        {
            if (!_started)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            Clear();
            var instance = PoolUtils.PoolClone(prefab);
            instance.transform.ResetPRS(transform);

            _started = true;
        }

        public void Clear()
        {
            foreach (Transform t in transform.GetChildren()
                .ToLinkedList())
            {
                // Children for which Recycle returns false are detached by clearing their parent.
                if (!t.Recycle())
                {
                    t.transform.parent = null;
                }
            }
        }
    }
}
