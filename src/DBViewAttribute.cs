/*
 * Class attribute that passes the fixed name "View" to DBComponentAttribute, with GameObject as
 * the type unless another Type is given.
 */
using System;
using Vellatix.Inspector;

namespace Vellatix {
    [AttributeUsage (AttributeTargets.Class)]
    public class DBViewAttribute : DBComponentAttribute {
        public DBViewAttribute ()
            : base ("View", typeof (UnityEngine.GameObject)) {}

        public DBViewAttribute (Type type)
            : base ("View", type) {}
    }
}
