/*
 * Forwards the first non-null value among its object delegates, checked in array order. When every
 * value is null or the array is empty, its output becomes null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellatix.Binding;

namespace Vellatix.Dirt.Binding
{
	/// <summary>
	/// Передает первый не нулевой источник
	/// </summary>
	public class DataTranslatorFirstNotNull : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(object))]
		private PropertyDelegate[] _properties;

		private object _value;

		public object value {
			get { return _value; }
		}

		protected override bool Init ()
		{
			return _properties.All (p => p.Initialize<object> ());
		}

		protected override void PrepareData (ref bool changed)
		{
			object value = null;

			foreach (var p in _properties) {
				var pValue = p.Get<object> ();
				if (pValue != null) {
					value = pValue;
					break;
				}
			}

			// This is a reference comparison on object, so changed is set whenever a different
			// instance is chosen.
			if (value != _value) {
				_value = value;
				changed = true;
			}
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			return _properties.Select (p => p.GetTarget ());
		}
	}
}
