// Stands in for the Unity engine (UnityEngine.PlayerPrefs): kept in memory, written by Save() (and when the host ends a run) to <persistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// int, float or string by key.
		static Dictionary<string, object> _values;

		static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					if (File.Exists(path))
					{
						var json = JObject.Parse(File.ReadAllText(path));
						foreach (var p in (JObject)json["ints"] ?? new JObject())
							_values[p.Key] = (int)p.Value;
						foreach (var p in (JObject)json["floats"] ?? new JObject())
							_values[p.Key] = (float)p.Value;
						foreach (var p in (JObject)json["strings"] ?? new JObject())
							_values[p.Key] = (string)p.Value;
					}
				}
				return _values;
			}
		}

		// Drops what was not saved (the host's Reset: like a program that was stopped).
		internal static void Unload() { _values = null; }

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			var json = new JObject { ["ints"] = new JObject(), ["floats"] = new JObject(), ["strings"] = new JObject() };
			foreach (var p in values)
				json[p.Value is int ? "ints" : p.Value is float ? "floats" : "strings"][p.Key] = JToken.FromObject(p.Value);
			File.WriteAllText(path, json.ToString(Formatting.Indented));
		}
	}
}
