/*
 * Provides a table-driven color translator. The generic form picks a Color from TableColorState
 * entries. The obsolete form repeats that lookup inline: it scans its states in order, takes the
 * color of the first one whose bool property XOR inverse is true, and otherwise returns the
 * default color.
 */
using System;
using System.Collections.Generic;

using Vellatix;
using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableColorState : TableValueState<Color>
	{
	}

	/// <summary>
	/// Конвертер в цвет на основе таблицы.
	/// </summary>
	[AddComponentMenu ("Data binding translators/Color table")]
	public class DataTranslatorColorTable : DataTranslatorTable<Color, TableColorState>
	{
	}
}

namespace Vellatix.Dirt.Binding
{
	[Obsolete]
	[AddComponentMenu ("Data binding translators/Color table obsolete")]
	public class DataTranslatorColorTableObsolete : DataTranslator
	{
		[Serializable]
		private class ColorState
		{
			public bool inverse;
			[PropertyDelegateSettings (typeof(IDataSource), typeof(bool))]
			public PropertyDelegate property;
			public Color color = Color.white;

			public bool value {
				// XOR with inverse flips the condition: a property reading true with inverse set
				// gives false.
				get { return property.Get<bool> () ^ inverse; }
			}
		}

		[SerializeField]
		private Color _defaultColor = Color.white;

		[SerializeField]
		private ColorState[] _states;

		private Color _color;

		public Color color {
			get { return _color; }
		}

		protected override bool Init ()
		{
			// An empty array initializes successfully, and All stops at the first state that
			// fails.
			return _states.All (s => s.property.Initialize<bool> ());
		}

		protected override void PrepareData (ref bool changed)
		{
			var currentColor = GetCurrentColor ();
			if (_color != currentColor) {
				_color = currentColor;
				changed = true;
			}
		}

		private Color GetCurrentColor ()
		{
			// The first active state wins, so earlier entries take priority over later ones.
			for (var i = 0; i < _states.Length; i++) {
				var s = _states [i];
				if (s.value) {
					return s.color;
				}
			}

			return _defaultColor;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			return _states.Select (s => s.property.GetTarget ());
		}
	}
}
