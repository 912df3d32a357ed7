/*
 * Adds a probability to CustomRewardData, and is serializable so Unity can store it inline.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	[System.Serializable]
	public class CaseSlotData : CustomRewardData
	{
		[DBItemMetaField]
		public float probability;
	}
}
