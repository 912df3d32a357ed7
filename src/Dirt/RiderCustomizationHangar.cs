/*
 * Rider counterpart of the bike hangar, without an activation effect. When the rider frame is
 * shown, it turns the rotate root back to zero yaw; when that frame is backed out of, it resets
 * the rider customization and turns back. Activate and Deactivate set their flags before starting,
 * C_Activate then clears both during the turn, and both are set again at the end.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RiderCustomizationHangar : MonoBehaviour
    {
        public float rotateSpeed;

        public Transform rotateRoot;
        public GUIFrameInfo riderFrameInfo;
        RiderCustomizationPositions _customization;
        bool _activated;
        bool _deactivated;

        public float rotation
        {
            get
            {
                return rotateRoot.eulerAngles.y;
            }
            set
            {
                rotateRoot.eulerAngles = new Vector3(0.0f, value, 0.0f);
            }
        }

        void Awake()
        {
            _customization = GetComponent<RiderCustomizationPositions>();
        }

        void OnEnable()
        {
            GUIFrameInfo.beforeShow += OnBeforeShow;
            GUIFrames.beforeBack += OnBeforeBack;
        }

        void OnDisable()
        {
            GUIFrameInfo.beforeShow -= OnBeforeShow;
            GUIFrames.beforeBack -= OnBeforeBack;
        }

        void OnBeforeShow(GUIFrameInfo info)
        {
            if (riderFrameInfo == info)
                Activate();
        }

        /// <summary>
        /// Reset runs here and again at the start of the reverse transition in C_Activate.
        /// </summary>
        void OnBeforeBack(GUIFormInfo info)
        {
            if (riderFrameInfo == info)
            {
                _customization.Reset();
                Deactivate();
            }
        }

        /// <summary>
        /// C_Activate clears these flags immediately, so during the turn a second Activate is not
        /// suppressed and restarts the turn.
        /// </summary>
        void Activate()
        {
            if (!_activated)
            {
                _activated = true;
                _deactivated = false;
                StopAllCoroutines();
                StartCoroutine(C_Activate(true));
                CommonUtils.SafeInvoke(activation);
            }
        }

        void Deactivate()
        {
            if (!_deactivated)
            {
                _activated = false;
                _deactivated = true;
                StopAllCoroutines();
                StartCoroutine(C_Activate(false));
                CommonUtils.SafeInvoke(deactivation);
            }
        }

        IEnumerator C_Activate(bool forward)
        {
            if (!forward)
                _customization.Reset();
            _activated = false;
            _deactivated = false;
            yield return ResetRotation();
            _activated = forward;
            _deactivated = !forward;
        }

        Coroutine ResetRotation()
        {
            return StartCoroutine(C_ResetRotation());
        }

        /// <summary>
        /// Turns at rotateSpeed degrees per second toward zero and snaps to zero once within 0.1
        /// degrees.
        /// </summary>
        IEnumerator C_ResetRotation()
        {
            while (Mathf.Abs(rotation) > 0.1f)
            {
                rotation = Mathf.MoveTowardsAngle(rotation, 0.0f, rotateSpeed * Time.deltaTime);
                yield return 0;
            }
            rotation = 0.0f;
        }

        public event Action activation;
        public event Action deactivation;
    }
}
