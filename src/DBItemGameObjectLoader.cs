/*
 * Loads a GameObject prefab from item under key (default "Prefab"), clones it through the pool and
 * passes the clone to ResetPRS with this transform, after Clear has removed existing children.
 * Refresh sets _started, so Start skips its own Refresh if another script has already called it.
 */
using UnityEngine;
using Vellatix.Pool;

namespace Vellatix {
    public class DBItemGameObjectLoader : MonoBehaviour {
        public DBItem item;
        public string key     = "Prefab";
        private bool  _started = false;

        void Start () {
            if (!_started) {
                Refresh ();
            }
        }

        public void Refresh () {
            Clear ();
            var prefab   = DBUtils.Load<GameObject> (item, key);
            var instance = PoolUtils.PoolClone (prefab);
            instance.transform.ResetPRS (transform);

            _started = true;
        }

        public void Clear () {
            foreach (Transform t in transform.GetChildren ()
                .ToLinkedList ()) {
                // Children for which Recycle returns false are detached by clearing their parent.
                if (!t.Recycle ()) {
                    t.transform.parent = null;
                }
            }
        }
    }
}
