/*
 * Loads the configured scene; the action stays executed until the yielded load result completes.
 */
using System.Collections;
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionLoadScene : AppActionCoroutine
	{
		public SceneInfo sceneInfo;

		protected override IEnumerator C_Action()
		{
			yield return Scenes.instance.LoadScene(sceneInfo);
		}
	}
}
