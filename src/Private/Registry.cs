using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Private
{
	/// <summary>
	/// Persistent key/value store behind the settings: each entry is a JSON object kept in
	/// PlayerPrefs under a key "store/name", read on first use and cached. Changed entries are
	/// written by Save or SaveAll.
	/// </summary>
	public static class Registry
	{
		private class Entry
		{
			public Hash hash;
			public bool changed;
		}

		private static readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>();

		private static Entry GetEntry(string key)
		{
			Entry entry;
			if (!_entries.TryGetValue(key, out entry))
			{
				entry = new Entry { hash = Hash.FromString(PlayerPrefs.GetString(key, null)) };
				_entries.Add(key, entry);
			}
			return entry;
		}

		public static Hash Get(string key)
		{
			return GetEntry(key).hash;
		}

		/// <summary>
		/// Marks the entry for the next SaveAll.
		/// </summary>
		public static void SetChanged(string key)
		{
			GetEntry(key).changed = true;
		}

		/// <summary>
		/// Writes the entry to PlayerPrefs; flush also writes PlayerPrefs to disk.
		/// </summary>
		public static void Save(string key, bool flush)
		{
			Write(key, GetEntry(key));
			if (flush)
			{
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Drops the cached entry, so the next Get reads PlayerPrefs again.
		/// </summary>
		public static void Reload(string key)
		{
			_entries.Remove(key);
		}

		public static void SaveAll()
		{
			foreach (var pair in _entries)
			{
				if (pair.Value.changed)
				{
					Write(pair.Key, pair.Value);
				}
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Forgets every entry of the store and deletes it from PlayerPrefs.
		/// </summary>
		public static void Clear(DBStore store)
		{
			var prefix = store.name + "/";
			var keys = new List<string>();
			foreach (var key in _entries.Keys)
			{
				if (key.StartsWith(prefix))
				{
					keys.Add(key);
				}
			}
			foreach (var key in keys)
			{
				_entries.Remove(key);
				PlayerPrefs.DeleteKey(key);
			}
		}

		private static void Write(string key, Entry entry)
		{
			PlayerPrefs.SetString(key, entry.hash.ToString());
			entry.changed = false;
		}
	}
}
