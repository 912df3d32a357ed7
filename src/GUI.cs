/*
 * Exposes a static instance of this component, which Awake sets by passing it by ref to
 * MonoBehaviourUtils.CheckGlobalInstance; SizeSourceUI searches under its transform.
 */
using UnityEngine;

namespace Vellatix {
    public class GUI : MonoBehaviour {
        private static GUI _instance;

        public static GUI instance
        {
            get { return _instance; }
        }

        private void Awake () {
            if (MonoBehaviourUtils.CheckGlobalInstance (this, ref _instance)) {}
        }
    }
}
