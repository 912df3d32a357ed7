/*
 * Scene definition that requires a loading popup to be assigned.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameSceneInfo : SceneInfo
	{
		[NotNullField]
		public GUIPopupInfo loadingPopup;
	}
}
