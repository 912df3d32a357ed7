/*
 * Turns two bound ints, a current count and a maximum, into a progress fraction between 0 and 1.
 * PrepareData recomputes the fraction and sets the changed flag only when it moves, and
 * GetDataSources returns the two bound targets.
 */
namespace Vellatix.Binding
{
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;

    [AddComponentMenu("Data binding translators/Get progress by int values")]
    public class DataTranlatorGetProgressByIntValues : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public float progress
        {
            get
            {
                return _progress;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
        PropertyDelegate _currentValue;

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
        PropertyDelegate _maxValue;

        float _progress;

        protected override bool Init()
        {
            // Both delegates must initialize; the maximum is skipped if the current value fails.
            return _currentValue.Initialize<int>() && _maxValue.Initialize<int>();
        }

        protected override void PrepareData(ref bool changed)
        {
            int current = PropertyDelegateUtils.Get<int>(_currentValue);
            int max = PropertyDelegateUtils.Get<int>(_maxValue);
            // Unity's InverseLerp clamps its result: current 3 with max 4 gives 0.75, current 6
            // gives 1, a negative current gives 0, and a max of 0 gives 0 because the range is
            // empty.
            float progress = Mathf.InverseLerp(0f, max, current);

            // Exact comparison with the cached fraction.
            if (progress != _progress)
            {
                _progress = progress;
                changed = true;
            }
        }

        protected override IEnumerable<object> GetDataSources()
        {
            yield return _currentValue.GetTarget();
            yield return _maxValue.GetTarget();
        }
    }
}
