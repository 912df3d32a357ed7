/*
 * Pairs a division change amount with its probability in a game case.
 */
using System;

namespace Vellatix.Dirt {
	[Serializable]
	public class GameCaseDivisionData {
		[DBItemMetaField] public int divisionDelta;
		[DBItemMetaField] public float probability;
	}
}
