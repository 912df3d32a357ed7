/*
 * Interpolates between two int sources. PrepareData reads both ends and always marks data changed,
 * and current is the float Lerp at progress cast to int.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Vellatix.Binding;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorSmoothLerpInt : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(int))]
		private PropertyDelegate _fromProperty;
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(int))]
		private PropertyDelegate _toProperty;

		private float _progress;
		private int _from;
		private int _to;

		public float progress {
			get { return _progress; }
			set {
				var previous = current;
				_progress = value;
				// Because current is truncated, small progress steps often leave it unchanged:
				// from 0 to 10, progress 0.25 and 0.28 both give 2, so no event fires.
				if (previous != current) {
					OnDataChanged ();
				}
			}
		}

		public int current {
			// The cast truncates toward zero, so from 0 to -10 at 0.25 gives -2.
			get { return (int)Mathf.Lerp (_from, _to, _progress); }
		}

		protected override bool Init ()
		{
			return _fromProperty.Initialize<int> () && _toProperty.Initialize<int> ();
		}

		protected override void PrepareData (ref bool changed)
		{
			_from = _fromProperty.GetValue<int> ();
			_to = _toProperty.GetValue<int> ();

			changed = true;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _fromProperty.GetTarget ();
			yield return _toProperty.GetTarget ();
		}
	}
}
