/*
 * A blueprint case reward type that adds no fields to the base reward data.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseBlueprintData : GameCaseRewardData {
	}
}
