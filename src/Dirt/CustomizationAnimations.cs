/*
 * Tracks which customization pose is shown and fires an Animator trigger named after it. Awake
 * puts the most recently awakened component in the static instance.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class CustomizationAnimations : MonoBehaviour
    {
        public CustomAnimationStates current;
        public static CustomizationAnimations instance;
        private Animator _controller;

        private void Awake()
        {
            instance = this;
            this._controller = base.GetComponent<Animator>();
        }

        public CustomAnimationStates GetState()
        {
            return this.current;
        }

        public bool IsInState(CustomAnimationStates state)
        {
            return (this.current == state);
        }

        public void SetState(CustomAnimationStates newState)
        {
            this.current = newState;
            // The trigger name is the enum name, e.g. Legs fires "Legs"; current is set first, so
            // GetState reports the requested pose, not the Animator's actual state.
            this._controller.SetTrigger(newState.ToString());
        }

        public enum CustomAnimationStates
        {
            Idle,
            Body,
            Legs,
            Hands,
            Head,
            IdleStand
        }
    }
}
