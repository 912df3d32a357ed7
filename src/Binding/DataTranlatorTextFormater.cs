/*
 * Formats text in which the format string is itself a bound value, with the arguments coming from
 * an array of bound properties. PrepareData reads the format and every argument, runs
 * string.Format, and sets the changed flag only when the text differs. GetDataSources returns the
 * format's target first, followed by each argument's target.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using System.Linq;

    [AddComponentMenu("Data binding translators/Text formater")]
    public class DataTranlatorTextFormater : DataTranslator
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
        [PropertyDelegateSettings(typeof(IDataSource), typeof(string))]
        PropertyDelegate _formatProperty;

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
        PropertyDelegate[] _argsProperties;

        string _text;

        protected override bool Init()
        {
            // The format delegate is initialized first; if it fails, the argument delegates are
            // not initialized.
            return _formatProperty.Initialize<string>() && _argsProperties.All(p => p.Initialize<object>());
        }

        protected override void PrepareData(ref bool changed)
        {
            string format = PropertyDelegateUtils.Get<string>(_formatProperty);          
            // Argument values in array order fill {0}, {1} and so on in the bound format.
            object[] args = _argsProperties.Select(PropertyDelegateUtils.Get<object>).ToArray();
            // A format of "{0} / {1}" with arguments 3 and 10 gives "3 / 10".
            string text = string.Format(format, args);

            // Listeners are told only when the formatted text changes.
            if (text != _text)
            {
                _text = text;
                changed = true;
            }
        }

        protected override IEnumerable<object> GetDataSources()
        {
            // The format's target comes first so that changes to it are followed as well.
            yield return _formatProperty.GetTarget();

            foreach (var property in _argsProperties)
            {
                yield return property.GetTarget();
            }
        }
    }
}
