/*
 * Frame view that lets Lua clear the global leaderboard cache.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewLeaderboards : GUIViewFrame
	{
		#region Lua API
		public void ClearCache()
		{
			GameLeaderboards.instance.ClearCache();
		}
		#endregion
	}
}
