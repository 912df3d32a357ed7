/*
 * G_Send invokes the messages only while this component is active and enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUILinkMessage : MonoBehaviour
    {
        public MessageDelegate[] messages;

        public void G_Send() { 
            if(isActiveAndEnabled) {
                messages.Invoke();
            }
        }
    }
}
