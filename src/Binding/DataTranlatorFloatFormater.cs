/*
 * Multiplies two bound float values and exposes the product as value. Each PrepareData pass
 * recomputes the product and sets the changed flag only when it differs, and GetDataSources lists
 * both bound targets.
 */
namespace Vellatix.Binding
{
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;

    [AddComponentMenu("Data binding translators/Float formater")]
    public class DataTranlatorFloatFormater : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public float value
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

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
        PropertyDelegate _multiplierProperty;

        float _value;

        protected override bool Init()
        {
            // Both delegates must initialize; && short-circuits, so the multiplier is not
            // initialized when the value delegate fails.
            return _valueProperty.Initialize<float>() && _multiplierProperty.Initialize<float>();
        }

        protected override void PrepareData(ref bool changed)
        {
            // A multiplier of 100 and a value of 0.25 give 25.
            float value = PropertyDelegateUtils.Get<float>(_multiplierProperty) * PropertyDelegateUtils.Get<float>(_valueProperty);

            // The comparison is exact, so any float difference at all counts as a change.
            if (value != _value)
            {
                _value = value;
                changed = true;
            }
        }

        protected override IEnumerable<object> GetDataSources()
        {            
            yield return _valueProperty.GetTarget();
            yield return _multiplierProperty.GetTarget();            
        }
    }
}
