/*
 * Exposes an attribute value item's minimum, maximum and current value, and where the value sits
 * between them, for UI binding.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewAttributeValueData: GUIItemView
	{
		public AttributeInfo attributeInfo
		{ get { return GetItem<AttributeValueData>().attributeInfo; } }

		public float maxValue
		{ get { return attributeInfo.max; } }
		
		public float minValue
		{ get { return attributeInfo.min; } }
		
		public float attributeValue
		{ get { return GetItem<AttributeValueData>().attributeValue; } }

		/// <summary>
		/// InverseLerp clamps to 0..1: with min 10, max 30 and value 20 the result is 0.5, and a
		/// value of 40 gives 1.
		/// </summary>
		public float attributePercent
		{ get { return Mathf.InverseLerp(minValue, maxValue, attributeValue); } }

	}
}
