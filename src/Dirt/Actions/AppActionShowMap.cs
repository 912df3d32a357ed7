/*
 * Opens the map through the game GUI module for the configured ride scene and target item.
 */
using System.Collections;
using Vellatix.Composition;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowMap : AppActionCoroutine
	{
		public RideSceneInfo sceneInfo;
		public DBItem target;

		protected override IEnumerator C_Action()
		{
			yield return AppModules.GetInstance<GUIGame>().ShowMap(sceneInfo, target);
		}
	}
}
