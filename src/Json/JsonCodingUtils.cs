/*
 * Builds IJsonDecoding objects from JSON objects and writes IJsonCoding objects into a new Hash;
 * every decoding path ends in CreateDecoding.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Json
{
	/// <summary>
	/// IJsonDecoding objects made from JSON objects, and IJsonCoding objects written to them.
	/// </summary>
	public static class JsonCodingUtils
	{
		public static T CreateDecoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonDecoding
		{
			// The true argument allows a non-public parameterless constructor; a type without one
			// throws here.
			T decoding = (T)Activator.CreateInstance(typeof(T), true);
			decoding.Decode(jsonObject);
			return decoding;
		}

		public static T ConvertToDecoding<T>(object value) where T : IJsonDecoding
		{
			IDictionary<string, object> jsonObject = value as IDictionary<string, object>;
			// A value that is not a JSON object, such as a string, list or null, gives default(T)
			// instead of throwing.
			return jsonObject != null ? CreateDecoding<T>(jsonObject) : default(T);
		}

		public static T GetDecoding<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = default(T)) where T : IJsonDecoding
		{
			// A missing key or a child that is not an object gives defaultValue.
			IDictionary<string, object> child = jsonObject.GetChild<IDictionary<string, object>>(key);
			return child != null ? CreateDecoding<T>(child) : defaultValue;
		}

		public static IEnumerable<T> GetDecodings<T>(this IDictionary<string, object> jsonObject, string key) where T : IJsonDecoding
		{
			return jsonObject.GetEnumerable<T>(ConvertToDecoding<T>, key);
		}

		public static IDictionary<string, object> ToJsonObject(this IJsonCoding coding)
		{
			Hash jsonObject = new Hash();
			coding.Encode(jsonObject);
			return jsonObject;
		}
	}
}
