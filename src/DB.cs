using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The game's database: every DBItem asset under Resources/DB (subfolders included), loaded once
	/// on first use. Items are found by type or by name.
	/// The project's files that import the namespace Vellatix.DB import this class with
	/// `using static`, since the class and a namespace of the same name cannot both exist.
	/// </summary>
	public static class DB
	{
		public const string folder = "DB";

		private static DBItem[] _items;
		private static Dictionary<string, DBItem> _byName;
		private static readonly Dictionary<Type, object> _byType = new Dictionary<Type, object>();

		private static void EnsureLoaded()
		{
			// Items destroyed by the engine (its caches reset) compare equal to null and are read again.
			if (_items == null || (_items.Length > 0 && _items[0] == null))
			{
				Load();
			}
		}

		private static void Load()
		{
			_items = Resources.LoadAll<DBItem>(folder);
			_byType.Clear();
			_byName = new Dictionary<string, DBItem>();
			foreach (var item in _items)
			{
				// The first item wins when two share a name.
				if (!_byName.ContainsKey(item.name))
				{
					_byName.Add(item.name, item);
				}
			}
		}

		public static DBItem[] GetItems()
		{
			EnsureLoaded();
			return _items;
		}

		/// <summary>
		/// Items of type T and its subclasses, in load order; the collection is cached per type.
		/// </summary>
		public static ReadOnlyCollection<T> GetItems<T>() where T : DBItem
		{
			EnsureLoaded();
			object cached;
			if (!_byType.TryGetValue(typeof(T), out cached))
			{
				var list = new List<T>();
				foreach (var item in _items)
				{
					var typed = item as T;
					if (typed != null)
					{
						list.Add(typed);
					}
				}
				cached = list.AsReadOnly();
				_byType.Add(typeof(T), cached);
			}
			return (ReadOnlyCollection<T>) cached;
		}

		/// <summary>
		/// The first item of type T, or null.
		/// </summary>
		public static T GetItem<T>() where T : DBItem
		{
			var typed = GetItems<T>();
			return typed.Count > 0 ? typed[0] : null;
		}

		/// <summary>
		/// The item with this name if it is a T, else null.
		/// </summary>
		public static T GetItem<T>(string name) where T : DBItem
		{
			return GetItem(name) as T;
		}

		public static DBItem GetItem(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			EnsureLoaded();
			DBItem item;
			return _byName.TryGetValue(name, out item) ? item : null;
		}
	}
}
