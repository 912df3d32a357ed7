/*
 * Previews rider inverse kinematics in the editor. Each frame it forces the target's Animator to
 * evaluate with zero time. During the base-layer IK pass it runs the target's RiderIK against
 * pointsSource: Init, UpdateIK, then Clear.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class EditorRiderIK : MonoBehaviour
    {
        public GameObject target;
        public Transform pointsSource;

        void Update()
        {
            if(pointsSource != null && target != null)
            {
                var animator = target.GetComponent<Animator>();
                animator.Update(0f);
            }
        }

        void OnAnimatorIK(int layer)
        {
            if(layer == 0)
            {
                var riderIK = target.GetComponent<RiderIK>();
                riderIK.Init(pointsSource);
                riderIK.UpdateIK();
                riderIK.Clear();
            }
        }
    }
}
