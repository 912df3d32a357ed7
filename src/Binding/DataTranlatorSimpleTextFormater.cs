/*
 * Builds a string by passing the current values of several bound properties to string.Format with
 * a fixed format set in the inspector. PrepareData rebuilds the text on each pass but sets the
 * changed flag only when the result differs.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using System.Linq;

    [AddComponentMenu("Data binding translators/Text simple formater")]
    public class DataTranlatorSimpleTextFormater : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public string text
        {
            get
            {
                return _text;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        string _format = "{0}";

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
        PropertyDelegate[] _argsProperties;

        string _text;

        protected override bool Init()
        {
            // Every argument delegate must initialize; All returns true for an empty array, so a
            // format with no arguments is accepted.
            return _argsProperties.All(p => p.Initialize<object>());
        }

        protected override void PrepareData(ref bool changed)
        {
            // Argument values keep the array's order, so the first delegate fills {0}, the second
            // {1}, and so on.
            object[] args = _argsProperties.SelectArray(PropertyDelegateUtils.Get<object>);
            // The default format "{0}" just prints the first argument.
            string text = string.Format(_format, args);

            // Ordinal string comparison, so only a visible text change notifies listeners.
            if (text != _text)
            {
                _text = text;
                changed = true;
            }
        }

        /// <summary>
        /// Yields one target for each argument delegate, in array order.
        /// </summary>
        protected override IEnumerable<object> GetDataSources()
        {
            foreach (var property in _argsProperties)
            {
                yield return property.GetTarget();
            }
        }
    }
}
