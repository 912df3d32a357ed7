/*
 * Declares two marker attributes, each usable once per target: one for classes, and one for fields
 * that may carry a custom name, which the parameterless constructor leaves null.
 */
using UnityEngine;
using System;

namespace Vellatix
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DBItemMetaClassAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DBItemMetaFieldAttribute : Attribute
    {
        public readonly string customName;

        public DBItemMetaFieldAttribute(string customName)
        {
            this.customName = customName;
        }

        public DBItemMetaFieldAttribute() : this(null) { }
    }
}
