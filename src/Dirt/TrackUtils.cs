using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public static class TrackUtils
	{
		/// <summary>
		/// The scene now shown; with rideSceneOnly, null unless it is a ride scene.
		/// </summary>
		public static SceneInfo GetCurrentScene(bool rideSceneOnly)
		{
			var scene = Scenes.instance.currentScene;
			return rideSceneOnly && !(scene is RideSceneInfo) ? null : scene;
		}

		/// <summary>
		/// The objects of the given kind placed on the current ride scene.
		/// </summary>
		public static IEnumerable<TrackSceneObjectInfo> GetSceneObjects(TrackObjectType type)
		{
			var scene = GetCurrentScene(true);
			foreach (var item in DB.GetItems<TrackSceneObjectInfo>())
			{
				if (item.objectType == type && item.sceneInfo == scene)
					yield return item;
			}
		}
	}
}
