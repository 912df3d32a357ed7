/*
 * Marks a popup for back handling: layer ranks it among open popups, and Back raises the back
 * event.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
    [RequireComponent(typeof(GUIPopup))]
    public class GUIBackPopup : MonoBehaviour {
        public int layer;

        public event Action back;

        public void Back() {
            back.SafeInvoke();
        }
    }
}
