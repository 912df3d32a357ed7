/*
 * Animates a float from its current value to a target along an AnimationCurve; subclasses read and
 * write the value through GetValue and SetValue. Setting targetValue calls ChangeTo with the
 * default time, and each change stops any running animation before starting a coroutine that sets
 * an interpolated value once per frame. When a change ends, Finish sends the optional message and
 * raises valueChanged.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix {
    public abstract class SmoothValue : MonoBehaviour {
        [SerializeField]
        protected AnimationCurve _valueFunc = AnimationCurve.Linear (0, 0, 1, 1);

        [SerializeField]
        private float _defaultTime = 0.5f;

        /// <summary>
        /// NaN means no target has been set yet; while it is NaN, ChangeTo jumps straight to the
        /// value instead of animating.
        /// </summary>
        private float _targetValue = float.NaN;

        [SerializeField]
        protected Component target;

        [SerializeField]
        protected string propertyName;

        [SerializeField]
        private bool _roundToInt;

        [SerializeField]
        private bool _useRealTime;

        [SerializeField]
        private bool _ignoreSame;

        public GameObject receiver;
        public string     function;

        protected SmoothValue () {}

        public event Action valueChanged;

        public float targetValue {
            get { return _targetValue; }
            set {
                // A target within 0.001 of the current one is dropped, so nothing restarts and
                // Finish is not called. While the target is NaN, the difference is NaN and the
                // comparison is false, so the first value always goes through.
                if (_ignoreSame && Math.Abs (_targetValue - value) < 0.001f) {
                    return;
                }

                ChangeTo (value, _defaultTime);
            }
        }

        private float GetTime () {
            // Real time keeps advancing when Time.timeScale is 0, while Time.time stops.
            return _useRealTime ? Time.realtimeSinceStartup : Time.time;
        }

        protected abstract float GetValue ();
        protected abstract void  SetValue (float v);

        /// <summary>
        /// Returns false and changes nothing if a target is already set, including one assigned in
        /// the inspector.
        /// </summary>
        public bool Init (Component target, string propertyName) {
            if (this.target != null) {
                return false;
            }

            this.target = target;
            this.propertyName = propertyName;

            return true;
        }

        public Coroutine ChangeFromTo (float start, float target, float duration) {
            // OnChange runs before any SetValue; the subclasses in this document rebind their
            // property delegates there.
            OnChange ();
            // Stopping every coroutine on this behaviour cancels a change in progress, and the
            // cancelled change's Finish never runs.
            StopAllCoroutines ();
            SetValue (start);
            _targetValue = target;

            // A duration of zero or less sets the target and calls Finish immediately, returning
            // null instead of a coroutine.
            if (duration <= 0.0f) {
                SetValue (target);
                Finish ();
                return null;
            }

            return StartCoroutine(C_Change(duration));
        }

        public Coroutine ChangeTo (float target, float duration) {
            OnChange ();
            StopAllCoroutines ();
            if (duration <= 0.0f || Single.IsNaN (_targetValue)) {
                _targetValue = target;
                SetValue (target);
                Finish ();

                return null;
            }

            _targetValue = target;

            return StartCoroutine (C_Change (duration));
        }

        protected virtual void OnChange () {}

        private IEnumerator C_Change (float duration) {
            // The target is fixed for this run, and the start is the property's live value, so an
            // interrupted change continues from where it stopped.
            float target     = _targetValue;
            float startTime  = GetTime ();
            float startValue = GetValue ();

            while (GetTime () - startTime < duration) {
                // Example: a duration of 0.5, 0.2 s elapsed, the default linear curve and a change
                // from 0 to 10 give t = 0.4 and a value of 4.
                float t = (GetTime () - startTime) / duration;
                float v = Mathf.Lerp (startValue, target, _valueFunc.Evaluate (t));
                if (_roundToInt) {
                    v = Mathf.RoundToInt (v);
                }

                SetValue (v);
                yield return new WaitForEndOfFrame();
            }

            // The loop exits before t reaches 1, so the exact target is set here, without rounding
            // even when _roundToInt is on.
            SetValue (target);
            Finish ();
        }

        private void Finish () {
            if (receiver != null && !string.IsNullOrEmpty (function)) {
                // SendMessage is called without options, so Unity's default RequireReceiver logs
                // an error if no method matches.
                receiver.SendMessage (function);
            }

            if (valueChanged != null) {
                valueChanged ();
            }
        }

        /// <summary>
        /// Returns false and nulls del when the name or the target is missing. It reuses del when
        /// del is bound to the same object, even if propertyName has changed, and otherwise
        /// rebuilds it; it returns true even when the rebuild yields null.
        /// </summary>
        public static bool CheckGetPropertyDelegate<T> (ref Func<T> del, string propertyName, object target, bool throwOnBindFailure = true) {
            if (string.IsNullOrEmpty (propertyName) || target == null) {
                del = null;
                return false;
            }

            if (del != null && del.Target == target) {
                return true;
            }

            del = CreateGetPropertyDelegate<T> (propertyName, target, throwOnBindFailure);
            return true;
        }

        public static bool CheckSetPropertyDelegate<T> (ref Action<T> del, string propertyName, object target, bool throwOnBindFailure = true) {
            if (string.IsNullOrEmpty (propertyName) || target == null) {
                del = null;
                return false;
            }

            if (del != null && del.Target == target) {
                return true;
            }

            del = CreateSetPropertyDelegate<T> (propertyName, target, throwOnBindFailure);
            return true;
        }

        /// <summary>
        /// Binds the public getter of the named public property to target and returns null when no
        /// such property exists; with throwOnBindFailure false, a signature mismatch also yields
        /// null.
        /// </summary>
        public static Func<T> CreateGetPropertyDelegate<T> (string propertyName, object target, bool throwOnBindFailure = true) {
            var propertyInfo = target.GetType ().GetProperty (propertyName);
            if (propertyInfo == null) {
                return null;
            }

            MethodInfo getMethod = propertyInfo.GetGetMethod ();
            return (Func<T>)Delegate.CreateDelegate (typeof (Func<T>), target, getMethod, throwOnBindFailure);
        }

        /// <summary>
        /// The same lookup as the getter version, binding the public setter as Action&lt;T&gt;.
        /// </summary>
        public static Action<T> CreateSetPropertyDelegate<T> (string propertyName, object target, bool throwOnBindFailure = true) {
            var propertyInfo = target.GetType ().GetProperty (propertyName);
            if (propertyInfo == null) {
                return null;
            }

            MethodInfo setMethod = propertyInfo.GetSetMethod ();
            return (Action<T>)Delegate.CreateDelegate (typeof (Action<T>), target, setMethod, throwOnBindFailure);
        }
    }
}
