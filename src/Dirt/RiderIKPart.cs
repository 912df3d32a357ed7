/*
 * Small Animator IK drivers, each copying one target transform into one kind of IK setting: body
 * pose, a limb goal, the look-at point or a limb hint. UpdateIK applies a part only when it is
 * enabled and has both an animator and a target. Unity honours these Animator IK setters only
 * during its IK pass. CreatePart builds a part on a new GameObject; the part does nothing until
 * ikEnabled is set, since it defaults to false.
 */
using UnityEngine;

using AvatarIKGoal = UnityEngine.AvatarIKGoal;
using AvatarIKHint = UnityEngine.AvatarIKHint;

using Animator = UnityEngine.Animator;
using GameObject = UnityEngine.GameObject;
using MonoBehaviour = UnityEngine.MonoBehaviour;

namespace Vellatix.Dirt {
    public class RiderIKBody : RiderIKPart {
        protected override void UpdatePart() {
            animator.bodyPosition = target.position;
            animator.bodyRotation = target.rotation;
        }
    }

    public class RiderIKGoalController : RiderIKPart {
        public AvatarIKGoal goal;
        public float weight;

        protected override void UpdatePart() {
            // One weight drives both position and rotation.
            animator.SetIKPositionWeight(goal, weight);
            animator.SetIKRotationWeight(goal, weight);

            animator.SetIKPosition(goal, target.position);
            animator.SetIKRotation(goal, target.rotation);
        }
    }

    public class RiderIKHead : RiderIKPart {
        protected override void UpdatePart() {
            // Full overall weight, light body, moderate head, full eyes, clamp of 0.5.
            animator.SetLookAtWeight(1, 0.3f, 0.6f, 1, 0.5f);
            animator.SetLookAtPosition(target.position);
        }
    }

    public class RiderIKHintController : RiderIKPart {
        public AvatarIKHint hint;
        public float weight;

        protected override void UpdatePart() {
            animator.SetIKHintPosition(hint, target.position);
            // Only the hint position is set; hints take no rotation.
            animator.SetIKHintPositionWeight(hint, weight);
        }
    }

    public abstract class RiderIKPart : MonoBehaviour {
        public Animator animator;
        public Transform target;

        public bool ikEnabled;

        protected abstract void UpdatePart();

        /* Public */

        public void UpdateIK() {
            if (ikEnabled && animator != null && target != null) {
                UpdatePart();
            }
        }

        public static T CreatePart<T>(Animator animator, Transform target = null) where T : RiderIKPart {
            GameObject gameObject = new GameObject(typeof(T).Name);
            gameObject.transform.ResetPRS(animator.transform);

            T part = gameObject.AddComponent<T>();
            part.animator = animator;
            part.target = target;

            return part;
        }
    }
}
