/*
 * Outputs whether all of its delegates currently hold equal values, comparing each with the first
 * through object.Equals. It sets changed only when that answer flips.
 */
using UnityEngine;
using Vellatix.Binding;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt.Binding
{
	/// <summary>
	/// Сравнивает набор данных.
	/// </summary>
	public class DataTranslatorIsSameObjects : DataTranslator
	{
		public PropertyDelegate[] properties;

		private bool _same;

		public bool same {
			get { return _same; }
		}

		protected override bool Init ()
		{
			return properties.All (p => p.Initialize<object> ());
		}

		protected override void PrepareData (ref bool changed)
		{
			var isSame = IsSame ();
			if (_same != isSame) {
				_same = isSame;
				changed = true;
			}
		}

		private bool IsSame ()
		{
			// Zero delegates, or just one, count as all the same.
			if (properties.Length == 0) {
				return true;
			}

			var value = properties [0].Get<object> ();
			for (var i = 1; i < properties.Length; i++) {
				var v = properties [i].Get<object> ();
				// object.Equals treats two nulls as equal, so values 3, 3, null give false.
				if (!object.Equals (v, value)) {
					return false;
				}
			}

			return true;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			return properties.Select (p => p.GetTarget ());
		}
	}
}
