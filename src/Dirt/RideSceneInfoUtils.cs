/*
 * Extension lookups from ride scene and storyline level records to related DB items. Get methods
 * go through Query with the matching Find method, and each Find scans all DB items of its type,
 * keeping the matches. The scenes list holds enabled scenes sorted by index.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
	public static class RideSceneInfoUtils {
		private static RideSceneInfo[] _scenes;

		/// <summary>
		/// Built on first access and never rebuilt, so later changes to the enabled flags are not
		/// reflected.
		/// </summary>
		public static RideSceneInfo[] scenes {
			get {
				if (_scenes == null) {
					_scenes = DB.GetItems<RideSceneInfo>()
								.Where(r => r.enabled)
								.ToArraySorted(r => r.index);
				}
				return _scenes;
			}
		}

		public static StorylineLevelPackInfo GetPack(this RideSceneInfo sceneInfo) {
			return sceneInfo.Query(FindPack);
		}

		/// <summary>
		/// Returns the first pack pointing at this scene, or null if none does.
		/// </summary>
		public static StorylineLevelPackInfo FindPack(this RideSceneInfo sceneInfo) {
			return DB.GetItems<StorylineLevelPackInfo>().FirstOrDefault(p => p.sceneInfo == sceneInfo);
		}

		public static StorylineLevelInfo[] GetStorylineLevels(this RideSceneInfo sceneInfo) {
			return sceneInfo.Query(FindStorylineLevels);
		}

		/// <summary>
		/// Returns an empty array when no level refers to the scene.
		/// </summary>
		public static StorylineLevelInfo[] FindStorylineLevels(this RideSceneInfo sceneInfo) {
			return DB.GetItems<StorylineLevelInfo>().Where(s => s.sceneInfo == sceneInfo).ToArray();
		}

		public static GrindPointInfo[] GetGrindPoints(this RideSceneInfo sceneInfo) {
			return sceneInfo.Query(FindGrindPoints);
		}

		public static GrindPointInfo[] FindGrindPoints(this RideSceneInfo sceneInfo) {
			return DB.GetItems<GrindPointInfo>().Where(s => s.sceneInfo == sceneInfo).ToArray();
		}

		public static BikePointSlotInfo[] GetBikeSlots(this RideSceneInfo sceneInfo) {
			return sceneInfo.Query(FindBikeSlots);
		}

		public static BikePointSlotInfo[] FindBikeSlots(this RideSceneInfo sceneInfo) {
			return DB.GetItems<BikePointSlotInfo>().Where(s => s.sceneInfo == sceneInfo).ToArray();
		}

		public static GrindPointInfo GetGrindPoint(this StorylineLevelInfo levelInfo) {
			return levelInfo.Query(FindGrindPoint);
		}

		/// <summary>
		/// Returns the first grind point whose levelInfo is this level, or null.
		/// </summary>
		public static GrindPointInfo FindGrindPoint(this StorylineLevelInfo levelInfo) {
			return DB.GetItems<GrindPointInfo>().FirstOrDefault(p => p.levelInfo == levelInfo);
		}

		/// <summary>
		/// Relies on the lookup giving null when no grind point matches.
		/// </summary>
		public static bool HasGrindPoint(this StorylineLevelInfo levelInfo) {
			return levelInfo.GetGrindPoint() != null;
		}
	}
}
