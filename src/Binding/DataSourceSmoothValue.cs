/*
 * Animates a bindable float from its current value toward a target over time, shaped by an
 * animation curve. Setting targetValue or calling ChangeTo starts the C_Update coroutine, which
 * interpolates _currentValue from where it stands to _targetValue and calls OnDataChanged every
 * frame and once more at the end. The source counts as enabled only after a target has been set;
 * before that, or when the duration is zero or negative, ChangeTo jumps straight to the target.
 * Disabling the component stops any running animation and snaps the value to the target.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using UnityEngine;

    [AddComponentMenu("Data binding sources/Smooth value")]
    public class DataSourceSmoothValue : DataSource
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public override bool sourceEnabled
        {
            get
            {
                // Stays false until ChangeTo has stored a target at least once.
                return _targetValue != null;
            }
        }

        public float targetValue
        {
            get
            {
                return (float)_targetValue;
            }

            set
            {
                // Assigning a target always animates over the inspector's default duration, which
                // is 0.5 seconds unless changed.
                ChangeTo(value, _defaultTime);
            }
        }

        public int targetValueInt
        {
            get
            {
                return (int)targetValue;
            }

            set
            {
                // The int is widened to float, so this animates exactly like targetValue.
                targetValue = value;
            }
        }

        public float currentValue
        {
            get
            {
                return _currentValue;
            }

            set
            {
                // Writing the current value directly neither stops a running animation nor
                // notifies listeners.
                _currentValue = value;
            }
        }

        public int currentValueInt
        {
            get
            {
                return (int)currentValue;
            }

            set
            {
                _currentValue = value;
            }
        }

        protected float GetTime()
        {
            // Both clocks ignore Time.timeScale, so setting the time scale to zero does not pause
            // the animation.
            return _useRealTime ? Time.realtimeSinceStartup : Time.unscaledTime;
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        bool _useRealTime;

        /// <summary>
        /// Maps linear progress in 0..1 to eased progress; the default straight line from (0,0) to
        /// (1,1) leaves the progress unchanged.
        /// </summary>
        [SerializeField]
        AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        [SerializeField]
        float _defaultTime = 0.5f;

        float _currentValue;

        /// <summary>
        /// Null until the first ChangeTo, and the sole input to sourceEnabled.
        /// </summary>
        float? _targetValue;

        // ------------------------------------------
        // METHODS
        // ------------------------------------------

        public Coroutine ChangeFromTo(float start, float target, float duration)
        {
            _currentValue = start;
            // Clearing the target means the near-equal check in ChangeTo cannot skip this call.
            _targetValue = null;
            return ChangeTo(target, duration);
        }

        // ------------------------------------------

        public Coroutine ChangeTo(float target, float duration)
        {
            // Requests within 0.001 of the current target are ignored, so the animation already
            // running is not restarted; a target of 5.0 while heading to 5.0005 returns null.
            if (_targetValue != null && Mathf.Abs((float)_targetValue - target) < 0.001f)
            {
                return null;
            }

            // Only one coroutine may write _currentValue, so any animation still running is
            // stopped before a new one begins.
            MonoBehaviourUtils.StopCoroutine<float>(this, C_Update);

            // With no earlier target there is nothing to animate from, so the value is set at once
            // and listeners get a single notification.
            if (duration <= 0 || !sourceEnabled)
            {
                _targetValue = target;
                _currentValue = target;
                OnDataChanged();
                return null;
            }
            
            _targetValue = target;

            // Returns the coroutine so callers can yield on it until the value arrives.
            return MonoBehaviourUtils.StartCoroutine(this, C_Update, duration);
        }

        // ------------------------------------------

        IEnumerator C_Update(float duration)
        {
            float startTime = GetTime();
            float endTime = startTime + duration;
            // The start is read when the coroutine begins, so a retarget in mid-animation
            // continues from the intermediate value instead of jumping back.
            float startValue = _currentValue;
            float endValue = (float)_targetValue;

            while (GetTime() < endTime)
            {
                // With a 0.5 s duration started at t=10, the reading at t=10.25 gives 0.5 before
                // the curve is applied.
                float percent = Mathf.InverseLerp(startTime, endTime, GetTime());
                percent = _curve.Evaluate(percent);

                _currentValue = Mathf.Lerp(startValue, endValue, percent);

                OnDataChanged();

                // Waits one frame between updates.
                yield return 0;
            }

            // The loop ends before the percentage reaches exactly 1, so the final value is
            // assigned explicitly.
            _currentValue = endValue;
            OnDataChanged();
        }

        // ------------------------------------------

        void OnDisable()
        {
            // Only when a target exists: the coroutine is stopped and the value jumps to the
            // target, so an object disabled mid-animation never keeps an in-between value.
            if (_targetValue != null)
            {
                MonoBehaviourUtils.StopCoroutine<float>(this, C_Update);
                _currentValue = (float)_targetValue;
                OnDataChanged();
            }
        }

        // ------------------------------------------
    }
}
