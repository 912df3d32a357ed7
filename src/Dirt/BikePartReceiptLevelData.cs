/*
 * Serializable data for one bike part receipt level: the blueprints it needs, its price, and stat
 * and perk upgrade progress values.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	[Serializable]
	public class BikePartReceiptLevelData {
		[DBItemMetaField] public int level;
		[DBItemMetaField, NotNullField] public ReceiptBlueprintData[] blueprints;
		[DBItemMetaField, NotNullField] public PaymentData price;
		[DBItemMetaField] public float statUpgradeProgress;
		[DBItemMetaField] public float perkUpgradeProgress;
	}
}
