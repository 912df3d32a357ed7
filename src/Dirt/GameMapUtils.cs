/*
 * Collects the database items shown on a ride scene's map, in a fixed order: the pack's levels,
 * then its stages, then the scene's grind points and bike slots. The public extension method does
 * not call the finder directly; it hands the scene and the finder to CachedQueries.Query.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public static class GameMapUtils
	{
		//---------------------------------
		//	GetSceneMapItems
		//---------------------------------

		private static DBItem[] FindSceneMapItems( RideSceneInfo sceneInfo )
		{
			List<DBItem> items = new List<DBItem>();

			Storyline storyline = AppModules.GetInstance<Storyline>();
			StorylinePackEntry packEntry = storyline.GetPackEntry( sceneInfo.GetPack() );

			items.AddRange( sceneInfo.GetPack().levels.Cast<DBItem>() );
			items.AddRange( sceneInfo.GetPack().stages.Cast<DBItem>() );
			items.AddRange( sceneInfo.GetGrindPoints().Cast<DBItem>() );
			items.AddRange( sceneInfo.GetBikeSlots().Cast<DBItem>() );

			return items.ToArray();
		}

		private static Dictionary<RideSceneInfo, DBItem[]> _scenesMapPoints = new Dictionary<RideSceneInfo, DBItem[]>();

		/// <summary>
		/// Callers use this extension rather than FindSceneMapItems, which is reached only through
		/// CachedQueries.Query.
		/// </summary>
		public static DBItem[] GetSceneMapItems( this RideSceneInfo sceneInfo )
		{
			return CachedQueries.Query( sceneInfo, FindSceneMapItems );
		}
	}
}
