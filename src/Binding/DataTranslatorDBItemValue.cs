/*
 * Base for translators that read values from a DBItem bound through a property delegate.
 * PrepareData keeps the current item and sets the changed flag when the item reference changes or
 * when a subclass's HasChanges returns true. The source counts as enabled only while the base
 * allows it and an item is present, and the subclasses read item in their own getters.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;

    public abstract class DataTranslatorDBItemValue : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public override bool sourceEnabled
        {
            get
            {
                // Without an item there is nothing to read, so the source reports itself disabled.
                return base.sourceEnabled && _item != null;
            }
        }

        public DBItem item
        {
            get
            {
                return _item;
            }
        }

        [SerializeField]
        [PropertyDelegateSettings(typeof(IDataSource), typeof(DBItem))]
        PropertyDelegate _itemProperty;

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        DBItem _item;

        // ------------------------------------------

        protected override bool Init()
        {
            // Subclasses that add their own delegates call this first.
            return _itemProperty.Initialize<DBItem>();
        }

        // ------------------------------------------

        protected override void PrepareData(ref bool changed)
        {
            DBItem item = PropertyDelegateUtils.Get<DBItem>(_itemProperty);

            // Reference comparison: only a different item object counts as a change.
            if (item != _item)
            {
                _item = item;
                changed = true;
            }

            // Lets subclasses force a change report even when the item is the same.
            if (HasChanges())
            {
                changed = true;
            }
        }

        /// <summary>
        /// Returns false by default, so the base reports only changes of item.
        /// </summary>
        protected virtual bool HasChanges()
        {
            return false;
        }

        /// <summary>
        /// Subclasses that add delegates yield this target first.
        /// </summary>
        protected override IEnumerable<object> GetDataSources()
        {
            yield return _itemProperty.GetTarget();
        }
    }
}
