/*
 * Custom reward data that adds a per-row multiplier value.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	[Serializable]
	public class DailyBonusRewardData : CustomRewardData
	{
		[DBItemMetaField]
		public float rowMultiplier;
	}
}
