/*
 * Three exit targets. The default passes the current matchmaking level to its module's
 * ExitFromRide. ShowMap opens the game map at the current level, but only once a storyline level
 * is completed and the level is among its scene's map items. ShowMenu opens frameInfo as a menu.
 * Each yields its work, so the caller waits for it to finish.
 */
using System.Collections;

namespace Vellatix.Dirt
{
	public class RideExitTargetDefault : RideExitTarget
	{
		protected override IEnumerator C_Invoke()
		{
			var levelEntry = AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry;
			var levelInfo = levelEntry.info;
			yield return levelInfo.GetModule().ExitFromRide(levelInfo);
		}
	}

	public class RideExitTargetShowMap : RideExitTarget
	{
		protected override IEnumerator C_Invoke()
		{
			var storylines = DB.GetItems<StorylineLevelInfo>();
			// With no completed storyline level the coroutine ends without opening the map.
			if (!storylines.Any(CompletableUtils.IsCompleted))
			{
				yield break;
			}

			var currentLevel = AppModules.GetInstance<ServerMatchmaking>().currentLevelEntry;
			var levelInfo = currentLevel.info;
			var sceneMapItems = GameMapUtils.GetSceneMapItems(currentLevel.sceneInfo);
			// The map is shown only when the current level appears among its own scene's map
			// items; otherwise nothing happens.
			if (sceneMapItems.Contains<object>(levelInfo))
			{
				yield return AppModules.GetInstance<GUIGame>().ShowMap(levelInfo);
			}
		}
	}

    public class RideExitTargetShowMenu : RideExitTarget
    {
		public GUIFrameInfo frameInfo;

		protected override IEnumerator C_Invoke()
		{
			yield return AppModules.GetInstance<GUIGame>().ShowMenu(frameInfo, null);
		}
    }
}
