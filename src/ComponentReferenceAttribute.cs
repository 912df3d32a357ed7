/*
 * Field attribute that carries an optional Type for an inspector property drawer; the
 * parameterless constructor leaves type null.
 */
using System;
using UnityEngine;

namespace Vellatix {
    [AttributeUsage (AttributeTargets.Field)]
    public class ComponentReferenceAttribute : PropertyAttribute {
        public readonly Type type;

        public ComponentReferenceAttribute () {}

        public ComponentReferenceAttribute (Type type) {
            this.type = type;
        }
    }
}
