using System;

namespace Vellatix.Dirt
{
	/// <summary>
	/// One attribute's value on a bike, part, upgrade or suit.
	/// </summary>
	[Serializable]
	public class AttributeValueData
	{
		[NotNullField, DBItemMetaField]
		public AttributeInfo attributeInfo;

		[DBItemMetaField]
		public float attributeValue;
	}
}
