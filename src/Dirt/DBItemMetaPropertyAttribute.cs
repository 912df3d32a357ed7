/*
 * Attribute for properties, one per property, that carries a default value object in a public
 * field.
 */
using System;
namespace Vellatix.Dirt
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DBItemMetaPropertyAttribute : Attribute
    {
        public object defaultValue;

        public DBItemMetaPropertyAttribute(object defaultValue)
        {
            this.defaultValue = defaultValue;
        }
    }
}
