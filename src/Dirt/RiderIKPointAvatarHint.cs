/*
 * Places one Animator IK hint, such as a knee or elbow, at the point's position and gives it the
 * point's weight.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderIKPointAvatarHint : RiderIKPoint
    {
        public AvatarIKHint hint;

        public override void UpdateIK(Animator animator)
        {
            animator.SetIKHintPosition(hint, point.position);
            animator.SetIKHintPositionWeight(hint, weight);
        }
    }
}
