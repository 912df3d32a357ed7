/*
 * Exposes a DBItem text entry used as a format string, filled with values from bound argument
 * properties. The text is built on every read of text, not cached. HasChanges always returns true,
 * so every PrepareData pass in the base class reports a change. DBText.textChanged also triggers a
 * notification while the component is enabled.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using System.Linq;

    [AddComponentMenu("Data binding translators/DBItem text with args")]
    public class DataTranslatorDBItemTextWithArgs : DataTranslatorDBItemValue
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public string text
        {
            get
            {
                // Argument values in array order fill {0}, {1} and so on in the item's text.
                object[] args = _argsProperties.SelectArray(PropertyDelegateUtils.Get<object>);

                // The text stored under _key acts as the format, so a text such as "Level {0}"
                // with argument 3 yields "Level 3".
                return string.Format(DBText.GetText(item, _key), args);
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        string _key = "Title";

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(object))]
        PropertyDelegate[] _argsProperties;

        // ------------------------------------------        

        protected override bool Init()
        {
            // The base item delegate is initialized first; the arguments are initialized only if
            // it succeeds.
            return base.Init() && _argsProperties.All(p => p.Initialize<object>());
        }

        protected override bool HasChanges()
        {
            // With no cached text to compare against, every pass counts as changed, so changes in
            // the arguments are never missed.
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Item texts can change without the item changing, so this event is watched too.
            DBText.textChanged += OnDataChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            DBText.textChanged -= OnDataChanged;
        }

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            // The item's target comes first, followed by each argument's target.
            foreach (var source in base.GetDataSources())
            {
                yield return source;
            }

            foreach (var property in _argsProperties)
            {
                yield return property.GetTarget();
            }
        }

        // ------------------------------------------
    }
}
