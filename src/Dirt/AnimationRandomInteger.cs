/*
 * Writes a random integer into an Animator parameter each time its state or state machine is
 * entered.
 */
namespace Vellatix.Dirt
{
    using System;
    using UnityEngine;

    public class AnimationRandomInteger : StateMachineBehaviour
    {
        public string name = "IdleIndex";
        public int max;
        public int min;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetInteger(this.name, this.randomValue);
        }

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            animator.SetInteger(this.name, this.randomValue);
        }

        public int randomValue
        {
            get
            {
                // Unity's integer Range excludes max: min 0 and max 3 give 0, 1 or 2; equal bounds
                // always give min.
                return UnityEngine.Random.Range(this.min, this.max);
            }
        }
    }
}
