/*
 * Combines several bound booleans into one, by AND or by OR. Each entry can invert its own input,
 * and a final flag can invert the combined result. PrepareData reevaluates every input on each
 * pass and sets the changed flag only when the result changes.
 */
namespace Vellatix.Binding
{
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using System.Linq;

    [AddComponentMenu("Data binding translators/Bool formater")]
    public class DataTranslatorBoolFormater : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public bool value
        {
            get
            {
                return _value;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        enum Mode
        {
            /// <summary>
            /// Explicit values, so data that is already serialized keeps meaning the same mode.
            /// </summary>
            And = 1,
            Or  = 2
        }

        [System.Serializable]
        class BoolState
        {
            public bool inverse;

            [PropertyDelegateSettings(typeof(IDataSource), typeof(bool))]
            public PropertyDelegate property;

            public bool value
            {
                get
                {
                    // XOR with inverse flips the input only when inverse is set: true with inverse
                    // gives false.
                    return PropertyDelegateUtils.Get<bool>(property) ^ inverse;
                }
            }
        }

        [SerializeField]
        Mode _mode = Mode.And;

        [SerializeField]
        BoolState[] _states;

        [SerializeField]
        bool _inverse;

        bool _value;

        protected override bool Init()
        {
            // Every entry's delegate must initialize; an empty array passes.
            return _states.All(s => s.property.Initialize<bool>());
        }

        protected override void PrepareData(ref bool changed)
        {
            bool value = false;
            if (_mode == Mode.And)
            {
                // An empty list yields true in And mode.
                value = _states.All(p => p.value);
            }
            else
            {
                // Any mode other than And is handled as Or; an empty list yields false here.
                value = _states.Any(p => p.value);
            }

            // Applied after combining, so And with this flag set acts as NAND.
            if (_inverse)
            {
                value = !value;
            }

            if (value != _value)
            {
                _value = value;
                changed = true;
            }
        }

        protected override IEnumerable<object> GetDataSources()
        {
            // One target per entry, in array order.
            return _states.Select(s => s.property.GetTarget());
        }
    }
}
