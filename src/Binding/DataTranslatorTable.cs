using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Binding
{
	/// <summary>
	/// Состояние таблицы: значение, выбираемое при активном условии.
	/// </summary>
	/// <typeparam name="TValue">Тип данных</typeparam>
	[Serializable]
	public abstract class TableValueState<TValue>
	{
		public bool inverse;
		[PropertyDelegateSettings (typeof(IDataSource), typeof(bool))]
		public PropertyDelegate property;
		public TValue value;

		public bool active {
			// XOR with inverse lets one flag select a value when it is false.
			get { return property.Get<bool> () ^ inverse; }
		}
	}

	/// <summary>
	/// Базовый класс для трансляторов типов данных на основе ключа (строки) справочника.
	/// </summary>
	/// <typeparam name="TValue">Тип данных</typeparam>
	/// <typeparam name="TState">Тип состояния</typeparam>
	public abstract class DataTranslatorTable<TValue, TState> : DataTranslator where TState : TableValueState<TValue>
	{
		[SerializeField]
		private TValue _defaultValue;

		[SerializeField]
		private TState[] _states;

		private TValue _value;

		public TValue value {
			get { return _value; }
		}

		protected override bool Init ()
		{
			// Every state's flag must initialize, or the translator does not start.
			return _states.All (s => s.property.Initialize<bool> ());
		}

		protected override void PrepareData (ref bool changed)
		{
			var current = GetCurrentValue ();
			// object.Equals handles null strings and boxes value types, and changed is set only on
			// a real difference.
			if (!object.Equals (_value, current)) {
				changed = true;
				_value = current;
			}
		}

		private TValue GetCurrentValue ()
		{
			// The first active state in array order wins; otherwise the default value is returned.
			foreach (var state in _states) {
				if (state.active) {
					return state.value;
				}
			}

			return _defaultValue;
		}

		protected override IEnumerable<object> GetDataSources ()
		{
			// Only the state flags are watched; the values themselves are fixed serialized data.
			return _states.Select (s => s.property.GetTarget ());
		}
	}

	/// <summary>
	/// Состояние для текстового транслятора
	/// </summary>
	[Serializable]
	public class TableTextState : TableValueState<string>
	{
	}

	/// <summary>
	/// Конвертер в текст на основе таблицы.
	/// </summary>
	[AddComponentMenu ("Data binding translators/Text table")]
	public class DataTranslatorTextTable : DataTranslatorTable<string, TableTextState>
	{
	}
}
