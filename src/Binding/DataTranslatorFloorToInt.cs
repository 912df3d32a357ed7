/*
 * Rounds a bound float down to an int and exposes the result as value. PrepareData sets the
 * changed flag only when the rounded integer changes, so small changes within the same whole
 * number do not notify listeners.
 */
namespace Vellatix.Binding
{
    using System.Collections.Generic;
    using UnityEngine;
    using Vellatix.Binding;
    using Prototype;

    [AddComponentMenu("Data binding translators/Floor to int")]
    public class DataTranslatorFloorToInt : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public int value
        {
            get
            {
                return _value;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
        PropertyDelegate _valueProperty;

        int _value;

        // ------------------------------------------

        protected override bool Init()
        {
            // Fails if the float delegate cannot initialize.
            return _valueProperty.Initialize<float>();
        }

        // ------------------------------------------

        protected override void PrepareData(ref bool changed)
        {
            // Floors toward negative infinity: 2.7 gives 2 and -0.5 gives -1.
            int value = Mathf.FloorToInt(PropertyDelegateUtils.Get<float>(_valueProperty));

            // A move from 2.1 to 2.9 gives the same integer and reports no change.
            if (value != _value)
            {
                _value = value;
                changed = true;
            }
        }

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            yield return _valueProperty.GetTarget();
        }
    }
}
