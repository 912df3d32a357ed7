/*
 * Turns a float progress source into a whole percentage by flooring 100 times the progress. It
 * reports a change only when that integer moves.
 */
using UnityEngine;

using Vellatix.Binding;
using System.Collections.Generic;

namespace Vellatix.Dirt.Binding
{
	/// <summary>
	/// Конвертор прогресса в проценты.
	/// </summary>
	[AddComponentMenu ("Data binding translators/DirtX format progress percent")]
	public class DataTranslatorFormatProgressPercent : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(float))]
		private PropertyDelegate _progressProperty;

		private int _value;

		public int value {
			get { return _value; }
		}

		protected override bool Init ()
		{
			return _progressProperty.Initialize<float> (); 
		}

		protected override void PrepareData (ref bool changed)
		{
			// Floors without clamping: 0.456 gives 45, 0.999 gives 99, 1.5 gives 150, and -0.001
			// gives -1.
			var value = Mathf.FloorToInt (100.0f * _progressProperty.Get<float> ());
			if (value != _value) {
				_value = value;
				changed = true;
			}
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return _progressProperty.GetTarget ();
		}
	}
}
