/*
 * Exposes a text entry from the bound DBItem under a configurable key, read from DBText fresh on
 * every access. While enabled it also reacts to DBText.textChanged, so bound views refresh even
 * when the item stays the same.
 */
namespace Vellatix.Binding
{
    using UnityEngine;
    using Prototype;

    [AddComponentMenu("Data binding translators/DBItem text")]
    public class DataTranslatorDBItemText : DataTranslatorDBItemValue
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public string text
        {
            get
            {
                return DBText.GetText(item, _key);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The subscription is added after the base setup, so texts that change while the
            // component is active are pushed to listeners.
            DBText.textChanged += OnDataChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Unsubscribing on disable keeps the static event from holding on to a disabled
            // component.
            DBText.textChanged -= OnDataChanged;
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        string _key = "Title";
    }
}
