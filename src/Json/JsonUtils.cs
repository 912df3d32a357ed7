/*
 * Parses JSON with a recursive descent over one index passed by reference: each parse step leaves
 * the index just after what it consumed, and Next peeks past whitespace without consuming. Writing
 * recurses the same way; an indent of -1 means compact output, otherwise it is the nesting depth,
 * which sets the tabs before each entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vellatix.Json
{
	/// <summary>
	/// JSON text: parsing into Hash / List&lt;object&gt; / string / long / double / bool / null, and writing.
	/// </summary>
	public static class JsonUtils
	{
		public static object Parse(string json)
		{
			int index = 0;
			object value = ParseValue(json, ref index);
			SkipSpaces(json, ref index);
			// Trailing text is rejected: "1 2" fails at index 2.
			if (index < json.Length)
			{
				throw new FormatException("Unexpected JSON text at " + index);
			}
			return value;
		}

		public static string ToString(object value, bool pretty)
		{
			StringBuilder builder = new StringBuilder();
			// -1 writes compact text; 0 starts pretty output at the top level.
			Write(builder, value, pretty ? 0 : -1);
			return builder.ToString();
		}

		/// <summary>
		/// Log form: key=value pairs joined by '&amp;', or one pair a line.
		/// </summary>
		public static string ToPrintQuery(this IDictionary<string, object> jsonObject, bool multiline = false)
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in jsonObject)
			{
				if (builder.Length > 0)
				{
					builder.Append(multiline ? "\n" : "&");
				}
				object value = JsonValuesUtils.ConvertToJsonValue(pair.Value);
				// Strings go in unquoted; other values as compact JSON, e.g. a=x&b=[1,2].
				builder.Append(pair.Key).Append('=').Append(value is string ? (string)value : ToString(value, false));
			}
			return builder.ToString();
		}

		#region Parsing
		private static void SkipSpaces(string json, ref int index)
		{
			while (index < json.Length && char.IsWhiteSpace(json[index]))
			{
				index++;
			}
		}

		private static char Next(string json, ref int index)
		{
			// Throws at the end of the text, so callers may always read json[index].
			SkipSpaces(json, ref index);
			if (index >= json.Length)
			{
				throw new FormatException("Unexpected end of JSON text");
			}
			return json[index];
		}

		private static void Expect(string json, ref int index, char c)
		{
			if (Next(json, ref index) != c)
			{
				throw new FormatException("'" + c + "' expected in JSON text at " + index);
			}
			index++;
		}

		private static object ParseValue(string json, ref int index)
		{
			char c = Next(json, ref index);
			switch (c)
			{
				case '{':
					Hash hash = new Hash();
					index++;
					if (Next(json, ref index) == '}')
					{
						index++;
						return hash;
					}
					while (true)
					{
						// Skips spaces before the key; ParseString needs a quote at index, so an
						// unquoted key throws.
						Next(json, ref index);
						string key = ParseString(json, ref index);
						Expect(json, ref index, ':');
						hash[key] = ParseValue(json, ref index);
						// The loop continues only past a comma; a trailing comma, as in {"a":1,},
						// makes ParseString meet '}' and throw.
						if (Next(json, ref index) != ',')
						{
							break;
						}
						index++;
					}
					// Anything but '}' here, such as a missing comma, throws.
					Expect(json, ref index, '}');
					return hash;
				case '[':
					List<object> list = new List<object>();
					index++;
					if (Next(json, ref index) == ']')
					{
						index++;
						return list;
					}
					while (true)
					{
						// In [1,] the element after the comma reads as an empty word, which
						// matches no literal or number and throws.
						list.Add(ParseValue(json, ref index));
						if (Next(json, ref index) != ',')
						{
							break;
						}
						index++;
					}
					Expect(json, ref index, ']');
					return list;
				case '"':
					return ParseString(json, ref index);
			}
			int start = index;
			// A bare word runs up to a structural character, quote or whitespace.
			while (index < json.Length && "{}[],:\" \t\r\n".IndexOf(json[index]) < 0)
			{
				index++;
			}
			string word = json.Substring(start, index - start);
			switch (word)
			{
				case "true": return true;
				case "false": return false;
				case "null": return null;
			}
			long integer;
			// Integers are tried first, so "3" gives long 3, while "3.5", "1e3" or a value past
			// the long range gives double.
			if (long.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
			{
				return integer;
			}
			double number;
			if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return number;
			}
			throw new FormatException("Bad JSON value '" + word + "' at " + start);
		}

		private static string ParseString(string json, ref int index)
		{
			if (json[index] != '"')
			{
				throw new FormatException("String expected in JSON text at " + index);
			}
			StringBuilder builder = new StringBuilder();
			for (index++; index < json.Length; index++)
			{
				char c = json[index];
				if (c == '"')
				{
					index++;
					return builder.ToString();
				}
				// After a backslash the listed letters become control characters and 'u' reads
				// four hex digits; any other character, such as '"', '\\' or '/', is kept as it
				// is.
				if (c == '\\' && ++index < json.Length)
				{
					c = json[index];
					switch (c)
					{
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'u':
							c = (char)int.Parse(json.Substring(index + 1, 4), NumberStyles.HexNumber);
							// Together with the loop's increment this moves past the four hex
							// digits.
							index += 4;
							break;
					}
				}
				builder.Append(c);
			}
			// Reached when the text ends before a closing quote.
			throw new FormatException("Unterminated JSON string");
		}
		#endregion

		#region Writing
		private static void Write(StringBuilder builder, object value, int indent)
		{
			value = JsonValuesUtils.ConvertToJsonValue(value);
			if (value == null)
			{
				builder.Append("null");
			}
			else if (value is string)
			{
				WriteString(builder, (string)value);
			}
			else if (value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary<string, object>)
			{
				// Strings and dictionaries are tested before IEnumerable, since both are
				// enumerable and would otherwise be written as arrays.
				builder.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
				{
					WriteSeparator(builder, ref first, indent);
					WriteString(builder, pair.Key);
					builder.Append(indent >= 0 ? ": " : ":");
					Write(builder, pair.Value, indent >= 0 ? indent + 1 : indent);
				}
				WriteEnd(builder, first, indent, '}');
			}
			else if (value is IEnumerable)
			{
				builder.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)value)
				{
					WriteSeparator(builder, ref first, indent);
					Write(builder, item, indent >= 0 ? indent + 1 : indent);
				}
				WriteEnd(builder, first, indent, ']');
			}
			else if (value is float || value is double)
			{
				double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				// NaN and infinities have no JSON form and become 0; "R" keeps the value exact on
				// reparse, and the invariant culture keeps '.' as the decimal point.
				builder.Append(double.IsNaN(number) || double.IsInfinity(number) ? "0" : ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is IConvertible && !(value is char))
			{
				// Chars are excluded so they reach WriteString: 'a' is written as "a".
				builder.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				WriteString(builder, value.ToString());
			}
		}

		private static void WriteSeparator(StringBuilder builder, ref bool first, int indent)
		{
			if (!first)
			{
				builder.Append(',');
			}
			first = false;
			if (indent >= 0)
			{
				// One tab per level: entries of the top-level container get one tab.
				builder.Append('\n').Append('\t', indent + 1);
			}
		}

		private static void WriteEnd(StringBuilder builder, bool empty, int indent, char end)
		{
			// Empty containers close on the same line, giving {} and [].
			if (indent >= 0 && !empty)
			{
				builder.Append('\n').Append('\t', indent);
			}
			builder.Append(end);
		}

		private static void WriteString(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}
		#endregion
	}
}
