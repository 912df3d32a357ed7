/*
 * One receipt requirement: a blueprint and how many copies are needed.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	[Serializable]
	public class ReceiptBlueprintData {
		[DBItemMetaField, NotNullField] public BikeBlueprintInfo blueprintInfo;
		[DBItemMetaField] public int count;
	}
}
