using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public static class AttributableUtils
	{
		/// <summary>
		/// Adds the source's attribute values to the list: onto the entry of the same attribute,
		/// or as a new entry.
		/// </summary>
		public static void AddAttributes(this List<AttributeValueData> list, IAttributable source)
		{
			foreach (var value in source.attributes)
			{
				var entry = list.Find(a => a.attributeInfo == value.attributeInfo);
				if (entry != null)
					entry.attributeValue += value.attributeValue;
				else
					list.Add(new AttributeValueData { attributeInfo = value.attributeInfo, attributeValue = value.attributeValue });
			}
		}

		/// <summary>
		/// The total value of one attribute; 0 when it has none.
		/// </summary>
		public static float GetAttributeValue(this IAttributable target, AttributeInfo attributeInfo)
		{
			var result = 0f;
			foreach (var value in target.attributes)
			{
				if (value.attributeInfo == attributeInfo)
					result += value.attributeValue;
			}
			return result;
		}

		/// <summary>
		/// Where the attribute's value lies in its range, 0 at min and 1 at max.
		/// </summary>
		public static float GetAttributeRatio(this IAttributable target, AttributeInfo attributeInfo)
		{
			return attributeInfo.GetT(target.GetAttributeValue(attributeInfo));
		}
	}
}
