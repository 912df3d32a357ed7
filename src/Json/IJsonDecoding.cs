using System.Collections.Generic;

namespace Vellatix.Json
{
	/// <summary>
	/// An object that reads its fields from a JSON object.
	/// </summary>
	public interface IJsonDecoding
	{
		void Decode(IDictionary<string, object> jsonObject);
	}

	/// <summary>
	/// An object that both writes its fields to a JSON object and reads them back.
	/// </summary>
	public interface IJsonCoding : IJsonDecoding
	{
		void Encode(IDictionary<string, object> jsonObject);
	}
}
