using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A bike or rider attribute with the range its values take. The speed and power attributes,
	/// which drive the bike physics, are the items named "speed" and "power".
	/// </summary>
	[DBText("Title")]
	public class AttributeInfo : DBItem
	{
		[DBItemMetaField]
		public float min;

		[DBItemMetaField]
		public float max;

		public static AttributeInfo speed
		{
			get { return DB.GetItem<AttributeInfo>("speed"); }
		}

		public static AttributeInfo power
		{
			get { return DB.GetItem<AttributeInfo>("power"); }
		}

		/// <summary>
		/// Where a value lies in the range, 0 at min and 1 at max.
		/// </summary>
		public float GetT(float value)
		{
			return Mathf.InverseLerp(min, max, value);
		}
	}
}
