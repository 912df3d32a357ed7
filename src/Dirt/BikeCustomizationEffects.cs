/*
 * Runs the three stages of a part-purchase effect as configured app actions, each returned as a
 * coroutine the caller can yield on. The start and finish stages also raise startEffect and
 * endEffect before their action begins. BikeCustomizationPositions yields on them in the order
 * prepare, show when the part was upgraded, then clear.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeCustomizationEffects : MonoBehaviour
    {
        public AppActionInfo partStartAction;
        public AppActionInfo partUpgradeAction;
        public AppActionInfo partFinishAction;
        public Camera bikeCamera;
        public Transform cameraPoints;

        public Coroutine PrepareUpgardePurchaseEffect()
        {
            CommonUtils.SafeInvoke(startEffect);
            return StartCoroutine(C_WaitAction(partStartAction));
        }

        public Coroutine ShowUpgardeEffect()
        {
            return StartCoroutine(C_WaitAction(partUpgradeAction));
        }

        public Coroutine ClearUpgradePurchaseEffect()
        {
            CommonUtils.SafeInvoke(endEffect);
            return StartCoroutine(C_WaitAction(partFinishAction));
        }

        /// <summary>
        /// Looks up the action for info and starts it, then yields one frame at a time while its
        /// executed flag stays true. The returned coroutine therefore ends only once that flag
        /// clears.
        /// </summary>
        IEnumerator C_WaitAction(AppActionInfo info)
        {
            var action = AppModules.GetInstance<AppActions>().GetAction(info);
            action.StartAction(false, null);
            while (action.executed)
                yield return 0;
        }

        public event Action startEffect;
        public event Action endEffect;
    }
}
