/*
 * Plays the managed effect on its own according to wrapMode. Once and Default play it a single
 * time, PingPong alternates direction without end, and Loop replays it from zero in the same
 * direction. Each play request stops running coroutines first, so only one pattern runs at a time.
 * With playOnStart set, it plays in Start and again on each later enable, and disabling always
 * stops it.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix {
    public class GUIAutoPlayEffect : GUIEffectManager
    {
        /// <summary>
        /// Keeps OnEnable from playing before Start, which covers the first enable itself.
        /// </summary>
        private bool _started;

        public bool playOnStart = true;
        public WrapMode wrapMode = WrapMode.PingPong;

        private void Start() {
            if(playOnStart) {
                Play();
            }

            _started = true;
        }

        private IEnumerator C_PingPong(bool forward) {
            while(true) {
                // Yielding PlayEffect's result waits for that pass before the opposite direction
                // starts.
                yield return PlayEffect(forward);
                yield return PlayEffect(!forward);
            }
        }

        private IEnumerator C_Loop(bool forward) {
            while(true) {
                yield return PlayEffect(forward);
                // Progress is snapped back to zero so the next pass plays the whole effect again.
                effect.SetProgress(forward, 0);
            }
        }

        public void Play() {
            PlayWithDirection(true);
        }

        public void PlayInverse() {
            PlayWithDirection(false);
        }

        public void PlayWithDirection(bool forward) {
            StopAllCoroutines();

            // Clamp shares Once's value, and ClampForever falls to the warning branch below.
            if(wrapMode == WrapMode.Default || wrapMode == WrapMode.Once) {
                PlayEffect(forward);
            }
            else if(wrapMode == WrapMode.PingPong) {
                StartCoroutine(C_PingPong(forward));
            }
            else if(wrapMode == WrapMode.Loop) {
                StartCoroutine(C_Loop(forward));
            }
            else {
                Debug.LogWarning("Unknown play mode: " + wrapMode);
            }
        }

        public void Stop() {
            StopAllCoroutines();
            StopEffect();
        }

        public void SetStart() {
            effect.SetProgress(true, 0.0f);
        }

        public void SetEnd() {
            effect.SetProgress(true, 1.0f);
        }

        public void Reset() {
            Stop();
            SetStart();
        }

        /// <summary>
        /// Stops, rewinds to zero, then plays forward.
        /// </summary>
        public void Restart() {
            Reset();
            Play();
        }

        private void OnEnable() {
            if(_started && playOnStart) {
                Play();
            }
        }

        private void OnDisable() {
            Stop();
        }
    }
}
