/*
 * Exposes a slot attribute record's info, current value and slot value for binding.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeSlotAttributeData: GUIItemView
	{
		public ProfileBikes.BikeSlotAttributeData attributeData
		{ get { return GetItem<ProfileBikes.BikeSlotAttributeData>(); } }
		
		public AttributeInfo attributeInfo
		{ get { return attributeData.attributeInfo; } }
		
		public float currentValue
		{ get { return attributeData.currentValue; } }
		
		public float slotValue
		{ get { return attributeData.slotValue; } }
		
		/// <summary>
		/// A slot value of zero or below counts as no contribution.
		/// </summary>
		public bool hasSlotValue
		{ get { return slotValue > 0; } }
		
	}
}
