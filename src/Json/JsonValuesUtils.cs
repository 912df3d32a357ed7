/*
 * Converts values between their C# types and the forms kept in JSON objects, and adds typed Set
 * and Get extension methods to string-keyed dictionaries. Writes go through ConvertToJsonValue,
 * which turns dates into round-trip text, enums into names, bytes into base64, DB items into their
 * names, and coded objects, dictionaries and sequences into nested Hash and List values. Reads
 * start from GetRaw and pass through ConvertTo, which rebuilds the asked type, so a missing key
 * falls back to the caller's default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Vellatix.Json
{
	using Vellatix.Dirt;

	/// <summary>
	/// Typed reads and writes of JSON object values. Numbers convert to the type asked for,
	/// dates are ISO-8601 text (unix seconds are read too), DB items are kept by name and read
	/// back through DB, byte arrays as base64 text, enums by name, IJsonCoding objects as child
	/// objects.
	/// </summary>
	public static class JsonValuesUtils
	{
		#region Conversions
		/// <summary>
		/// The form a value is kept in inside a JSON object.
		/// </summary>
		public static object ConvertToJsonValue(object value)
		{
			// Strings, bools and existing JSON objects are already in kept form; the string test
			// must come before the IEnumerable test below, or a string would be split into its
			// characters.
			if (value == null || value is string || value is bool || value is IDictionary<string, object>)
			{
				return value;
			}
			if (value is DateTime)
			{
				// The "o" format keeps full precision and the Kind marker, which ConvertToDateTime
				// reads back with RoundtripKind.
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			}
			if (value is Enum)
			{
				return value.ToString();
			}
			if (value is byte[])
			{
				return Convert.ToBase64String((byte[])value);
			}
			if (value is DBItem)
			{
				return ConvertFromDBItem((DBItem)value);
			}
			if (value is IJsonCoding)
			{
				Hash hash = new Hash();
				((IJsonCoding)value).Encode(hash);
				return hash;
			}
			// Keys of non-generic dictionaries become invariant text, so keys 1 and "1" both map
			// to "1" and the later entry overwrites the earlier.
			if (value is IDictionary)
			{
				Hash hash = new Hash();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					hash[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ConvertToJsonValue(entry.Value);
				}
				return hash;
			}
			// Any other sequence, arrays and lists included, becomes a List with each item
			// converted recursively; coded objects and dictionaries are tested first because they
			// may also be enumerable.
			if (value is IEnumerable)
			{
				List<object> list = new List<object>();
				foreach (object item in (IEnumerable)value)
				{
					list.Add(ConvertToJsonValue(item));
				}
				return list;
			}
			// Numbers and any other types are kept unchanged.
			return value;
		}

		/// <summary>
		/// Converts a JSON value to the given type (numbers of any kind, dates, enums, DB items by
		/// name, decodings from child objects).
		/// </summary>
		public static object ConvertTo(object value, Type type)
		{
			// A value already of the asked type returns unchanged, and null returns null even for
			// value types; the generic overload turns that null into its default.
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			// Nullable targets convert to their underlying type, so int? reads like int.
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsEnum)
			{
				// Enum names match case-insensitively; numbers go through Int64, so a parsed 2.0
				// becomes the member whose value is 2.
				return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if (type == typeof(DateTime))
			{
				return ConvertToDateTime(value);
			}
			if (type == typeof(byte[]))
			{
				return Convert.FromBase64String(ConvertToString(value));
			}
			if (type == typeof(string))
			{
				return ConvertToString(value);
			}
			if (typeof(DBItem).IsAssignableFrom(type))
			{
				// The value is taken as an item name; an item of another type than the one asked
				// gives null.
				DBItem item = DB.GetItem(ConvertToString(value));
				return type.IsInstanceOfType(item) ? item : null;
			}
			// Decodable types need a JSON object as value; the instance comes from the
			// parameterless constructor, private ones allowed.
			if (typeof(IJsonDecoding).IsAssignableFrom(type) && value is IDictionary<string, object>)
			{
				IJsonDecoding decoding = (IJsonDecoding)Activator.CreateInstance(type, true);
				decoding.Decode((IDictionary<string, object>)value);
				return decoding;
			}
			// Everything else, mostly numbers, uses Convert.ChangeType with invariant culture: a
			// long 3 becomes int 3, "1.5" becomes double 1.5, and an out-of-range value throws
			// OverflowException.
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Only null yields defaultValue; a value that fails to convert throws rather than falling
		/// back.
		/// </summary>
		public static T ConvertTo<T>(object value, T defaultValue = default(T))
		{
			return value == null ? defaultValue : (T)ConvertTo(value, typeof(T));
		}

		public static DateTime ConvertToDateTime(object value)
		{
			if (value is DateTime)
			{
				return (DateTime)value;
			}
			double seconds;
			string text = value as string;
			// Numbers, and text that parses as a number, count as unix seconds from the UTC epoch,
			// so "86400" and 86400 both give one day after it; only non-numeric text is parsed as
			// a date string.
			if (text != null && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
			return DateTime.UnixEpoch.AddSeconds(Convert.ToDouble(value, CultureInfo.InvariantCulture));
		}

		public static int ConvertToInt32(object value)
		{
			return ConvertTo<int>(value);
		}

		public static string ConvertToString(object value)
		{
			value = ConvertToJsonValue(value);
			// The value is first put in kept form, so DB items and enums become names;
			// IConvertible values give invariant text (1.5 stays "1.5"), while lists and objects
			// are written as JSON text.
			return value is IConvertible ? ((IConvertible)value).ToString(CultureInfo.InvariantCulture) : value != null ? JsonUtils.ToString(value, false) : null;
		}

		public static object ConvertFromDBItem(DBItem item)
		{
			return item != null ? item.name : null;
		}

		public static T ConvertToDBItem<T>(object value) where T : DBItem
		{
			// An object already of type T returns as is; any other non-null value is taken as a
			// name and looked up.
			return value as T ?? (value != null ? DB.GetItem<T>(ConvertToString(value)) : null);
		}
		#endregion

		#region Set
		public static void Set<T>(this IDictionary<string, object> jsonObject, string key, T value)
		{
			jsonObject[key] = ConvertToJsonValue(value);
		}

		public static void Set<T>(this IDictionary<string, object> jsonObject, Func<T, object> converter, string key, T value)
		{
			jsonObject[key] = ConvertToJsonValue(converter(value));
		}

		/// <summary>
		/// Each item passes through the converter before conversion; the key always gets a new
		/// list, which is empty for an empty sequence.
		/// </summary>
		public static void Set<T>(this IDictionary<string, object> jsonObject, Func<T, object> converter, string key, IEnumerable<T> values)
		{
			List<object> list = new List<object>();
			foreach (T value in values)
			{
				list.Add(ConvertToJsonValue(converter(value)));
			}
			jsonObject[key] = list;
		}
		#endregion

		#region Get
		private static object GetRaw(IDictionary<string, object> jsonObject, string key)
		{
			object value;
			// A null object, a missing key and a key holding null all read as null, so every
			// getter returns its default for each of these.
			return jsonObject != null && jsonObject.TryGetValue(key, out value) ? value : null;
		}

		public static string GetString(this IDictionary<string, object> jsonObject, string key, string defaultValue = null)
		{
			object value = GetRaw(jsonObject, key);
			return value != null ? ConvertToString(value) : defaultValue;
		}

		public static int GetInt32(this IDictionary<string, object> jsonObject, string key, int defaultValue = 0)
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static bool GetBool(this IDictionary<string, object> jsonObject, string key, bool defaultValue = false)
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static float GetSingle(this IDictionary<string, object> jsonObject, string key, float defaultValue = 0f)
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static double GetDouble(this IDictionary<string, object> jsonObject, string key, double defaultValue = 0.0)
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static DateTime GetDateTime(this IDictionary<string, object> jsonObject, string key, DateTime defaultValue = default(DateTime))
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static T GetEnum<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = default(T)) where T : struct
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static byte[] GetBytes(this IDictionary<string, object> jsonObject, string key, byte[] defaultValue = null)
		{
			return ConvertTo(GetRaw(jsonObject, key), defaultValue);
		}

		public static T GetDBItem<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = null) where T : DBItem
		{
			// The default also applies when the name matches no item of type T.
			return ConvertToDBItem<T>(GetRaw(jsonObject, key)) ?? defaultValue;
		}

		public static IEnumerable<T> GetEnumerable<T>(this IDictionary<string, object> jsonObject, Func<object, T> converter, string key)
		{
			List<T> list = new List<T>();
			IEnumerable values = GetRaw(jsonObject, key) as IEnumerable;
			// Text is enumerable but is not a JSON array, so a string value yields an empty list
			// rather than characters; a missing key also yields an empty list.
			if (values != null && !(values is string))
			{
				foreach (object value in values)
				{
					list.Add(converter(value));
				}
			}
			return list;
		}

		public static IEnumerable<T> GetEnumerable<T>(this IDictionary<string, object> jsonObject, string key)
		{
			return GetEnumerable(jsonObject, v => ConvertTo<T>(v), key);
		}

		public static IEnumerable<T> GetChildren<T>(this IDictionary<string, object> jsonObject, string key)
		{
			return GetEnumerable<T>(jsonObject, key);
		}

		public static T[] GetArray<T>(this IDictionary<string, object> jsonObject, string key, T[] defaultValue = null)
		{
			// Unlike GetEnumerable, a missing or non-sequence value gives defaultValue instead of
			// an empty result.
			return GetRaw(jsonObject, key) is IEnumerable ? new List<T>(GetEnumerable<T>(jsonObject, key)).ToArray() : defaultValue;
		}

		/// <summary>
		/// The child object under the key; a missing one is created and added.
		/// </summary>
		public static IDictionary<string, object> GetChildOrCreate(this IDictionary<string, object> jsonObject, string key)
		{
			// A value under the key that is not a JSON object gets replaced by a new Hash.
			IDictionary<string, object> child = GetRaw(jsonObject, key) as IDictionary<string, object>;
			if (child == null)
			{
				child = new Hash();
				jsonObject[key] = child;
			}
			return child;
		}
		#endregion
	}
}
