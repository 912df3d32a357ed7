/*
 * Method attribute holding an optional field name; the parameterless constructor chains to the
 * string constructor with null, leaving fieldName null.
 */
using System;

namespace Vellatix {
    [AttributeUsage (AttributeTargets.Method)]
    public class SerializedTypeFilterAttribute : Attribute {
        public readonly string fieldName;

        public SerializedTypeFilterAttribute ()
            : this ((string)null) {}

        public SerializedTypeFilterAttribute (string fieldName) {
            this.fieldName = fieldName;
        }
    }
}
