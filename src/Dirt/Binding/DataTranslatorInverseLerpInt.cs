/*
 * Maps a bound int value to a 0..1 fraction of a bound integer range with Unity's InverseLerp.
 * PrepareData reads all three ints on each pass and sets the changed flag only when the fraction
 * changes, and GetDataSources returns the targets in from, to, value order.
 */
namespace Vellatix.Dirt.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using Vellatix.Dirt;

    using Vellatix.Binding;

    // ------------------------------------------

    public class DataTranslatorInverseLerpInt : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public float inverseLerpValue
        {
            get
            {
                return _currentValue;
            }
        }        

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
        PropertyDelegate _fromProperty;

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
        PropertyDelegate _toProperty;

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(int))]
        PropertyDelegate _valueProperty;

        float _currentValue;

        // ------------------------------------------

        protected override bool Init()
        {
            // All three delegates must initialize; the chain stops at the first failure.
            return _fromProperty.Initialize<int>() && _toProperty.Initialize<int>() && _valueProperty.Initialize<int>();
        }

        // ------------------------------------------

        protected override void PrepareData(ref bool changed)
        {
            // From 10 to 20 with value 15 gives 0.5 and value 25 clamps to 1; the range also works
            // reversed, so from 20 to 10 with value 12 gives 0.8; equal ends give 0.
            float value = Mathf.InverseLerp(
                PropertyDelegateUtils.Get<int>(_fromProperty), PropertyDelegateUtils.Get<int>(_toProperty), PropertyDelegateUtils.Get<int>(_valueProperty));

            // Exact comparison, so any shift in the fraction counts as a change.
            if (value != _currentValue)
            {
                _currentValue = value;
                changed = true;
            }
        }

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            // Each target is listed so that changes to any of them trigger updates.
            yield return _fromProperty.GetTarget();
            yield return _toProperty.GetTarget();
            yield return _valueProperty.GetTarget();
        }
    }
}
