using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Базовый класс, вызывающий события изменения предметов по заданному признаку.
	/// </summary>
	/// <typeparam name="T">Тип предмета</typeparam>
	public abstract class CheckItemEvents<T> : MonoBehaviour, IProfileLoader where T : class
	{
		/// <summary>
		/// Событие изменения предмета.
		/// </summary>
		public static event Action<T> itemChanged;

		/// <summary>
		/// All items of type T that pass FilterItem, gathered once in Awake.
		/// </summary>
		private List<T> _items = new List<T> ();
		/// <summary>
		/// Items that were not yet in the changed state at the previous reload; only these can fire
		/// the event.
		/// </summary>
		private List<T> _cache = new List<T> ();

		/// <summary>
		/// Проверка что элемент изменил своё состояние.
		/// </summary>
		/// <param name="item">Предмет</param>
		public abstract bool IsItemChanged (T item);

		/// <summary>
		/// The watched set is fixed here, so items added to the DB later are never checked.
		/// </summary>
		private void Awake ()
		{
			_items.SetItems (DB.GetItems ().SelectOfType<T> ().Where (FilterItem));
			_cache.Capacity = _items.Count;
		}

		/// <summary>
		/// Возвращает <c>true</c> если предмет следует добавить к списку проверки.
		/// </summary>
		/// <returns><c>true</c>, если предмет следует добавить к списку проверки, <c>false</c> в противном случае.</returns>
		/// <param name="item">Предмет</param>
		protected virtual bool FilterItem (T item)
		{
			return true;
		}

		/// <summary>
		/// Fires itemChanged only for items that moved into the changed state between two reloads,
		/// so each transition is reported once.
		/// </summary>
		void IProfileLoader.Reload (bool reset, ServerProfileData data)
		{
			// A reset drops the previous snapshot, so nothing fires on this reload and the
			// snapshot is only rebuilt.
			if (reset) {
				_cache.Clear ();
			}

			// Compare the previous snapshot against the current profile state before the snapshot
			// is rebuilt.
			for (int i = 0; i < _cache.Count; i++) {
				var item = _cache [i];

				if (IsItemChanged (item)) {
					InvokeItemChange (item);
				}
			}

			// Rebuild the snapshot from every watched item; items already changed are left out, so
			// they cannot fire again.
			_cache.Clear ();
			for (int i = 0; i < _items.Count; i++) {
				var item = _items [i];

				if (!IsItemChanged (item)) {
					_cache.Add (item);
				}
			}
		}

		/// <summary>
		/// Производит вызов события о том, что предмет изменил свое положение.
		/// </summary>
		/// <param name="item">Предмет</param>
		protected virtual void InvokeItemChange (T item)
		{
			// itemChanged is static, so one subscriber gets events from every component of the
			// same T.
			itemChanged.SafeInvoke (item);
		}

		string IProfileLoader.name {
			get { return name; }
		}
	}
}
