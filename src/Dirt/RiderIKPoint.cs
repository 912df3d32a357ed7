/*
 * Named IK targets that push a transform's pose into an Animator during its IK pass. The body
 * variant sets the body position and rotation. The goal variant drives one hand or foot goal,
 * using the point's weight for both position and rotation.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public abstract class RiderIKPoint : MonoBehaviour
    {
        public string pointName;
        public Transform point;
        public float weight = 1f;
        public bool runtimePoint = true;

        public abstract void UpdateIK(Animator animator);
    }

    public class RiderIKPointAvatarBody : RiderIKPoint
    {
        public override void UpdateIK(Animator animator)
        {
            animator.bodyPosition = point.position;
            animator.bodyRotation = point.rotation;
        }
    }

    public class RiderIKPointAvatarGoal : RiderIKPoint
    {
        public AvatarIKGoal goal;

        public override void UpdateIK(Animator animator)
        {
            animator.SetIKPositionWeight(goal, weight);
            animator.SetIKRotationWeight(goal, weight);
            animator.SetIKPosition(goal, point.position);
            animator.SetIKRotation(goal, point.rotation);
        }
    }
}
