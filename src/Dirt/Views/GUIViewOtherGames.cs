/*
 * Lists other games from the database sorted by index, with hasGames true when that list has
 * entries.
 */
using UnityEngine;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIViewOtherGames : GUIView
	{
		public OtherGameInfo[] games
		{
			get
			{
				return CachedQueries.Query<OtherGameInfo[]>(delegate() {
					return DB.GetItems<OtherGameInfo>().ToArraySorted(i => i.index);
				});
			}
		}

		public bool hasGames
		{
			get { return ArrayUtils.Any(games); }
		}
	}
}
