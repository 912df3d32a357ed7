/*
 * Drives the bike hangar from GUI frame events. When the configured bike frame is about to show,
 * it spins the model root back to zero yaw and plays the activation effect forward. When that
 * frame is backed out of, it resets the bike customization, spins back and plays the effect in
 * reverse. The _activated and _deactivated flags gate repeat calls and are both false while a
 * transition runs. A static instance is registered in Awake for other code to reach.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeCustomizationHangar : MonoBehaviour
    {
        public Transform modelRoot;
        public AnimationClip activateAnimation;
        public GUIEffect activateEffect;
        public float rotateSpeed;

        public GUIFrameInfo bikeFrameInfo;
        public bool rotationLocked;
        BikeCustomizationPositions _customization;
        bool _activated;
        bool _deactivated;

        /// <summary>
        /// Yaw of the model root in degrees; setting it zeroes the x and z rotation.
        /// </summary>
        public float rotation
        {
            get
            {
                return modelRoot.eulerAngles.y;
            }
            set
            {
                modelRoot.eulerAngles = new Vector3(0.0f, value, 0.0f);
            }
        }

        static BikeCustomizationHangar _instance;

        public static BikeCustomizationHangar instance
        {
            get { return _instance; }
        }

        void Awake()
        {
            this.CheckInstance(ref _instance);
            _customization = GetComponent<BikeCustomizationPositions>();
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
            if (bikeFrameInfo == info)
                Activate();
        }

        void OnBeforeBack(GUIFormInfo info)
        {
            if (bikeFrameInfo == info)
                Deactivate();
        }

        void Activate()
        {
            if (!_activated)
            {
                StopAllCoroutines();
                StartCoroutine(C_Activate(true));
                CommonUtils.SafeInvoke(activation);
            }
        }

        void Deactivate()
        {
            if (!_deactivated)
            {
                StopAllCoroutines();
                StartCoroutine(C_Activate(false));
                CommonUtils.SafeInvoke(deactivation);
            }
        }

        /// <summary>
        /// Both flags are cleared first, so during the transition neither Activate nor Deactivate
        /// is suppressed and ResetRotationAsync does nothing. They are set only after the rotation
        /// and the effect finish, so a coroutine stopped midway leaves both false.
        /// </summary>
        IEnumerator C_Activate(bool forward)
        {
            if (!forward)
                _customization.Reset();
            _activated = false;
            _deactivated = false;
            yield return ResetRotation();
            yield return activateEffect.Play(forward);
            _activated = forward;
            _deactivated = !forward;
        }

        public void ResetRotationAsync()
        {
            if (_activated || _deactivated)
                ResetRotation();
        }

        Coroutine ResetRotation()
        {
            return StartCoroutine(C_ResetRotation());
        }

        IEnumerator C_ResetRotation()
        {
            // rotateSpeed is in degrees per second; at 180, a model turned to 90 degrees takes
            // about half a second to return before the final snap to zero.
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
