/*
 * Detects flips and tricks of the local player's bike and announces them through static events.
 * Each spawn or respawn restarts three coroutines. One sums the bike's rotation about its right
 * axis and counts a flip when the total reaches flipAngle. One waits for TrickPlayer tricks and
 * records those that finish without touching the ground. One clears both tallies at each landing.
 * Death or a hidden scene stops all three.
 */
namespace Vellatix.Dirt {

	using UnityEngine;
	using System.Collections;
	using System;
	using System.Collections.Generic;

	public class RideStuntManager : MonoBehaviour {

        // Static interface ----------

        public static event Action flipCompleted;
        public static event Action<TrickInfo> trickCompleted;

		// Props ---------

        public int nitroPerFlip = 25;
        public float nitroPerTrickLength = 25f;

        public float flipAngle = 300f;

		// Behaviour ------

		void OnEnable() {
            Ride.localPlayerRespawn += OnLocalPlayerCreated;
            Ride.localPlayerDie += OnLocalPlayerDie;
            Scenes.SceneHide += OnSceneHide;
		}

		void OnDisable() {
            Ride.localPlayerRespawn -= OnLocalPlayerCreated;
            Ride.localPlayerDie -= OnLocalPlayerDie;
            Scenes.SceneHide -= OnSceneHide;
		}

        void OnLocalPlayerCreated() {
            this.RestartCoroutine(C_DetectFlip);
            this.RestartCoroutine(C_DetectTrick);
            this.RestartCoroutine(C_CalculateStuntResult);
        }

        void OnLocalPlayerDie() {
            this.StopCoroutine(C_DetectFlip);
            this.StopCoroutine(C_DetectTrick);
            this.StopCoroutine(C_CalculateStuntResult);
        }

        void OnSceneHide() {
            OnLocalPlayerDie();
        }

        /// <summary>
        /// The tallies cover the current airtime only, because C_CalculateStuntResult resets them
        /// on every landing and on spawn.
        /// </summary>
        int _flips;
        readonly List<TrickInfo> _tricks = new List<TrickInfo>(5);

        IEnumerator C_DetectFlip() {
            var player = Ride.instance.localPlayer;
            var unit = player.unit;
            var bike = unit.bike;

            var bikeTransform = bike.transform;
            float sumAngle = 0f;
            Vector3 nowDirection = bikeTransform.forward;
            
            // Ends once the bike's transform is destroyed, since a destroyed Unity object converts
            // to false.
            while (bikeTransform) {
                var prevDirection = nowDirection;
                nowDirection = bikeTransform.forward;

                // A signed per-frame angle, so rotating forward and then back cancels out.
                sumAngle += MathUtils.Angle(nowDirection, prevDirection, bikeTransform.right);
                
                // With flipAngle 300, a sum of 310 gives 1.03, floored to 1, which counts as a
                // flip. A sum of -250 gives 0.83, floored to 0, which does not. Either direction
                // counts.
                bool isFlip = Mathf.FloorToInt(Mathf.Abs(sumAngle / flipAngle)) > 0;
                
                // Touching the ground also resets the sum, so partial rotations do not carry over
                // from one jump to the next.
                if (isFlip || bike.partlyGrounded) {
                    sumAngle = 0f;
                    nowDirection = Vector3.forward;

                    if (isFlip) {
                        _flips++;

                        flipCompleted.SafeInvoke();
                    }
                }

                // Yielding 0 waits one frame.
                yield return 0;
            }
        }

        IEnumerator C_DetectTrick() {
            var player = Ride.instance.localPlayer;
            var unit = player.unit;
            var trickPlayer = unit.GetComponent<TrickPlayer>();
            var bike = unit.bike;
            
            // If the unit has no TrickPlayer, trick detection never runs.
            while (trickPlayer != null) {
                while (!trickPlayer.playing) {
                    yield return 0;
                }

                // Captured when playing begins, so the trick recorded is the one that started.
                var trick = trickPlayer.currentTrick;

                while (trickPlayer.playing) {
                    // Touching the ground mid-trick stops it and kills the player. The coroutine
                    // then ends without recording the trick, so tricks go undetected until the
                    // next respawn restarts it.
                    if (bike.partlyGrounded) {
                        trickPlayer.StopPlaying();
                        Ride.instance.PlayerDie(bike);

                        yield break;
                    }
                    yield return 0;
                }

                // Only tricks that end while airborne reach this line.
                _tricks.Add(trick);
                trickCompleted.SafeInvoke(trick);
            }
        }

        IEnumerator C_CalculateStuntResult() {
            var player = Ride.instance.localPlayer;
            var unit = player.unit;
            var bike = unit.bike;

            // Tallies start empty on each spawn.
            _flips = 0;
            _tricks.Clear();
            
            while (bike != null) {
                // Waits for takeoff.
                while (bike.partlyGrounded) {
                    yield return 0;
                }

                // Waits for landing. Clearing there means the tallies hold only what happened
                // during the last jump.
                while (!bike.partlyGrounded) {
                    yield return 0;
                }

                _flips = 0;
                _tricks.Clear();

                yield return 0;
            }
        }

	}
}
