/*
 * Multiplies a bound color by a fixed inspector color and exposes the product as color. A change
 * is flagged only when the product differs from the stored one.
 */
namespace Vellatix.Binding
{
	using System.Collections.Generic;
	using UnityEngine;

    public class DataTranslatorMultiplyColor : DataTranslator
    {
		#region Variables

		public Color multiplyColor;

		[PropertyDelegateSettings(typeof(IDataSource), typeof(Color))]
		public PropertyDelegate colorProperty;

		private Color _color;

		#endregion
		#region Properties

		public Color color { get { return this._color; }}

		#endregion
		#region DataTranslator implementation

		protected override bool Init ()
		{
			return this.colorProperty.Initialize<Color>();
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return this.colorProperty.GetTarget();
		}

		protected override void PrepareData (ref bool changed)
		{
			// Component-wise product, e.g. (1,0.5,1,1) * (0.5,0.5,1,1) gives (0.5,0.25,1,1).
			Color color = this.colorProperty.Get<Color>() * this.multiplyColor;
			// An equal result leaves changed untouched, so a true already set by the caller stays
			// true.
			if(color != this._color)
			{
				this._color = color;
				changed = true;
			}
		}

		#endregion
	}
}
