/*
 * Reports whether a bound value's runtime type is exactly a type chosen by name. Init resolves
 * that name once, and fails unless both the property initializes and the type resolves.
 * PrepareData then compares the current value's type against it and flags a change only when the
 * answer flips.
 */
namespace Vellatix
{
	using Vellatix.Binding;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class DataTranslatorCheckPropertyType : DataTranslator
	{
		#region Variables

		[PropertyDelegateSettings(typeof (IDataSource), typeof (object))]
		public PropertyDelegate property;

		[SerializedType(excludeStatic = true)]
		public string checkTypeName;

		private Type _checkType;
		private bool _state;

		#endregion
		#region Properties

		public bool sameType { get { return this._state; } }

		#endregion
		#region Methods

		protected override bool Init ()
		{
			this._checkType = ReflectionUtils.DeserializeType(this.checkTypeName);
			return this.property.Initialize<object>(true) && this._checkType != null;
		}

		#endregion
		#region DataTranslator

		protected override IEnumerable<object> GetDataSources ()
		{
			yield return this.property.GetTarget();
		}

		protected override void PrepareData (ref bool changed)
		{
			object target = this.property.Get<object>();
			// A null value has no type, so with a resolved check type it always yields false.
			Type targetType = target != null ? target.GetType() : null;

			// Exact equality only: an instance of a subclass of the checked type also gives false.
			bool state = targetType == this._checkType;
			if(state != this._state)
			{
				this._state = state;
				changed = true;
			}
		}

		#endregion
	}
}
