/*
 * Interpolates between two float sources. PrepareData reads the from and to values and always
 * marks data changed, while the progress property, set from outside, drives current as Mathf.Lerp
 * of the two.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Vellatix.Binding;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorSmoothLerpFloat : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(float))]
		private PropertyDelegate _fromProperty;
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(float))]
		private PropertyDelegate _toProperty;

		private float _progress;
		private float _from;
		private float _to;

		public float progress {
			get { return _progress; }
			set {
				var previous = current;
				_progress = value;
				// The change event fires only when the interpolated value moves, so when from and
				// to are equal, changing progress raises nothing.
				if (previous != current) {
					OnDataChanged ();
				}
			}
		}

		public float current {
			// Mathf.Lerp clamps progress to 0..1; with from 10 and to 20, progress 0.5 gives 15.
			get { return Mathf.Lerp (_from, _to, _progress); }
		}

		protected override bool Init ()
		{
			return _fromProperty.Initialize<float> () && _toProperty.Initialize<float> ();
		}

		protected override void PrepareData (ref bool changed)
		{
			_from = _fromProperty.GetValue<float> ();
			_to = _toProperty.GetValue<float> ();

			changed = true;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _fromProperty.GetTarget ();
			yield return _toProperty.GetTarget ();
		}
	}
}
