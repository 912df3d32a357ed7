/*
 * On click, plays a sound through NGUITools with the set volume and pitch, unless Sfx.mute is on.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIButtonPlaySound : MonoBehaviour
    {
        [Header("Default is GUIGame.defaultButtonClick")]
        public AudioClip audioClip;
        [Range(0, 1)]
        public float volume = 1;
        [Range(0, 2)]
        public float pitch = 1;

        private void OnClick() {
            if(Sfx.mute) {
                return;
            }

            var clip = audioClip;
            // With no clip assigned, the click falls back to GUIGame's defaultButtonClick.
            if(clip == null) {
                clip = AppModules.GetInstance<GUIGame>().defaultButtonClick;
            }

            NGUITools.PlaySound(clip, volume, pitch);
        }
    }
}
