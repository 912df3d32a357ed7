/*
 * On click, opens url with Application.OpenURL.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIButtonUrl : MonoBehaviour
    {
        public string url;

        private void OnClick() {
            Application.OpenURL(url);
        }
    }
}
