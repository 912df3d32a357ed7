using System.Collections.Generic;

namespace Vellatix.Json
{
	/// <summary>
	/// Basic JSON object access: plain set, lookups with defaults, new objects.
	/// </summary>
	public static class JsonBaseUtils
	{
		public static void Set(IDictionary<string, object> jsonObject, string key, object value)
		{
			jsonObject[key] = JsonValuesUtils.ConvertToJsonValue(value);
		}

		/// <summary>
		/// Reads the value under the key converted to T; a missing key gives the default and false.
		/// </summary>
		public static bool TryGet<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = default(T))
		{
			object raw;
			if (jsonObject != null && jsonObject.TryGetValue(key, out raw) && raw != null)
			{
				value = JsonValuesUtils.ConvertTo<T>(raw);
				return true;
			}
			value = defaultValue;
			return false;
		}

		public static T GetChild<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = null) where T : class
		{
			object value;
			return jsonObject != null && jsonObject.TryGetValue(key, out value) ? value as T ?? defaultValue : defaultValue;
		}

		/// <summary>
		/// A new empty object of the same kind of store.
		/// </summary>
		public static IDictionary<string, object> CreateEmpty(this IDictionary<string, object> jsonObject)
		{
			return new Hash();
		}
	}
}
