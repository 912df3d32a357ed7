/*
 * Exposes whether another component, read as an IDataSource, is currently enabled as a source. It
 * reports a change on every PrepareData pass and returns that component as its only data source,
 * so its value follows the target's enabled state.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;

    public class DataTranslatorSourceEnabled : DataTranslator
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public bool value
        {
            get
            {
                // Reads the state live from the component on every access; nothing is cached.
                return ((IDataSource)_source).sourceEnabled;
            }
        }

        // ------------------------------------------

        public override bool sourceEnabled
        {
            get
            {
                // Enabled only after base initialization and when a component is assigned.
                return initialized && _source != null;
            }
        }

        // ------------------------------------------

        public override bool canUpdateDisabled
        {
            get
            {
                // Overridden to return true.
                return true;
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        Component _source;

        // ------------------------------------------

        protected override void PrepareData(ref bool changed)
        {
            // The enabled state is not cached, so every pass counts as changed.
            changed = true;
        }

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            yield return _source;
        }
    }
}
