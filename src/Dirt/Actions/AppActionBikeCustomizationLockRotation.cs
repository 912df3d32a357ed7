/*
 * Coroutine action that sets the customization hangar's rotation lock flag and, only when locking,
 * eases the hangar's rotation back to 0 over `time` seconds of game time.
 */
namespace Vellatix.Dirt.Actions
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class AppActionBikeCustomizationLockRotation : AppActionCoroutine
    {
        public float time = 0.5f;
        public bool lockRotation = true;

        protected override IEnumerator C_Action()
        {
            BikeCustomizationHangar customization = UnityEngine.Object.FindObjectOfType<BikeCustomizationHangar>();
            customization.rotationLocked = this.lockRotation;
            if (this.lockRotation)
            {
                // The start angle is captured once, so every step lerps from a fixed origin.
                // LerpAngle takes the shorter arc, so a start of 350 moves up toward 360 rather
                // than back down.
                float startRotation = customization.rotation;
                yield return MonoBehaviourUtils.StartGameTimeUpdate(this, this.time, delegate (float p) {
                    customization.rotation = Mathf.LerpAngle(startRotation, 0f, p);
                });
            }
        }

        public override bool canStart
        {
            get
            {
                return (BikeCustomizationPositions.instance != null);
            }
        }
    }
}
