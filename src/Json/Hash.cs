using System;
using System.Collections.Generic;

namespace Vellatix.Json
{
	/// <summary>
	/// A JSON object. Parsed values are Hash, List&lt;object&gt;, string, long (integers), double,
	/// bool or null; ToString writes the object back as JSON.
	/// </summary>
	public class Hash : Dictionary<string, object>
	{
		public Hash()
		{
		}

		public Hash(IDictionary<string, object> source) : base(source)
		{
		}

		/// <summary>
		/// Parses a JSON object; blank text gives an empty Hash.
		/// </summary>
		public static Hash FromString(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
			{
				return new Hash();
			}
			Hash hash = JsonUtils.Parse(json) as Hash;
			if (hash == null)
			{
				throw new FormatException("JSON text is not an object");
			}
			return hash;
		}

		public override string ToString()
		{
			return JsonUtils.ToString(this, false);
		}

		public string ToString(bool pretty)
		{
			return JsonUtils.ToString(this, pretty);
		}
	}
}
