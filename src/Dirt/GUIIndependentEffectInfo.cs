/*
 * Database entry whose DBPrefab attribute links it to the GUIIndependentEffect prefab.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBPrefab(typeof(GUIIndependentEffect))]
	public class GUIIndependentEffectInfo : GUIFormInfo
	{

	}
}
