/*
 * On disable, sets the referenced effect's progress to 1 with the direction flag false.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIClearEffect : MonoBehaviour
    {
        [SerializeField] private GUIEffect _effect;

        private void OnDisable() {
            _effect.SetProgress(false, 1);
        }
    }
}
