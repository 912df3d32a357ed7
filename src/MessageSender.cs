using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Vellatix {
    public class MessageSender : MonoBehaviour {
        public GameObject       reciever;
        public string           function;
        public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;

        public void Send () {
            if (!string.IsNullOrEmpty (function)) {
                var target = reciever != null ? reciever : gameObject;
                target.SendMessage (function, options);
            }
        }

        public void Send (object arg) {
            if (!string.IsNullOrEmpty (function)) {
                var target = reciever != null ? reciever : gameObject;
                target.SendMessage (function, arg, options);
            }
        }
    }
}
