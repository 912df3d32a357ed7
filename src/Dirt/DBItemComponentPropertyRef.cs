/*
 * Exposes the configured delegate's current value, read again on every access of value.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
	public class DBItemComponentPropertyRef : MonoBehaviour
	{
        public DBItemComponentPropertyDelegate property;

        public object value
        {
            get { return property.Get<object>(); }
        }
    }
}
