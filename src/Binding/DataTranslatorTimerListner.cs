/*
 * Converts a bound float number of seconds into a TimeSpan and exposes its parts, its totals and
 * an hours:minutes:seconds string. Each PrepareData pass rereads the source and reports a change.
 * When _dynamic is set, each reread also restarts the C_Update coroutine, which waits half a
 * second, rereads the source, calls OnDataChanged and so schedules itself again, keeping a
 * countdown moving without source notifications.
 */
namespace Vellatix.Binding
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using Vellatix.Binding;

    // ------------------------------------------

    public class DataTranslatorTimerListner : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public TimeSpan time 
        { 
            get
            {
                return _timeSpan;
            }
        }

        // Seconds

        public int seconds
        {
            get
            {
                // The seconds part, 0 to 59, as opposed to totalSeconds.
                return time.Seconds;
            }
        }

        public int totalSeconds
        {
            get
            {
                // Truncated toward zero: 59.9 seconds gives 59.
                return (int)time.TotalSeconds;
            }
        }

        public bool hasSeconds
        {
            get
            {
                // False for anything under one full second.
                return totalSeconds > 0;
            }
        }

        // Minutes

        public int minutes
        {
            get
            {
                // The minutes part, 0 to 59.
                return time.Minutes;
            }
        }

        public int totalMinutes
        {
            get
            {
                // Whole minutes in the whole span, truncated.
                return (int)time.TotalMinutes;
            }
        }

        public bool hasMinitues
        {
            get
            {
                return totalMinutes > 0;
            }
        }

        // Hours

        public int totalHours
        {
            get
            {
                // Can exceed 23, since days are folded in: 26 for one day and two hours.
                return (int)time.TotalHours;
            }
        }

        public int hours
        {
            get
            {
                // The hours part, 0 to 23.
                return time.Hours;
            }
        }

        public bool hasHours
        {
            get
            {
                return totalHours > 0;
            }
        }

        // Days

        public int days
        {
            get
            {
                // Whole days in the span.
                return time.Days;
            }
        }

        public bool hasDays
        {
            get
            {
                return days > 0;
            }
        }

        // Hours, minutes and seconds

        public string hmsFormat
        {
            get
            {
                // Uses total hours rather than the hours part, so 93784 seconds, which is 1 day 2
                // h 3 min 4 s, gives "26:03:04".
                return string.Format("{0:00}:{1:00}:{2:00}", totalHours, minutes, seconds);
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
        PropertyDelegate _sourceProperty;

        TimeSpan _timeSpan;
		
		[SerializeField]
		bool _dynamic = true;

		// ------------------------------------------

		protected override bool Init()
		{
			// Fails if the float delegate cannot initialize.
			return _sourceProperty.Initialize<float>();
		}

		// ------------------------------------------

		protected override void PrepareData(ref bool changed)
		{
			// The time is not compared with the old value, so every pass counts as changed.
			changed = true;
			// Passes false because this pass reports the change through the changed flag instead
			// of calling OnDataChanged.
			ResetTime(false);
		}

		// ------------------------------------------

		void ResetTime(bool send)
		{
			float value = PropertyDelegateUtils.Get<float>(_sourceProperty);
			// The bound value is read as seconds.
			_timeSpan = TimeSpan.FromSeconds(value);

			if (send)
			{
				// Timed rereads from C_Update pass true, since no PrepareData pass will report
				// them.
				OnDataChanged();
			}

			if (_dynamic)
			{
                // Every reread schedules the next timed refresh, which keeps the loop with
                // C_Update going.
                MonoBehaviourUtils.RestartCoroutine(this, C_Update);
			}
		}

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            // The source property's target is the only data source.
            yield return _sourceProperty.GetTarget();
        }

        // ------------------------------------------

        IEnumerator C_Update()
		{
            // WaitForSeconds runs on scaled time, so a time scale of zero holds the refresh back.
            yield return new WaitForSeconds(0.5f);
            // Rereads and notifies, and ResetTime schedules this coroutine again.
            ResetTime(true);
		}
    }
}
