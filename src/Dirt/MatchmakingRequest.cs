/*
 * Mutable bundle for one matchmaking attempt: the target, room loading and room data, a failure
 * flag and a callback that takes a bool.
 */
namespace Vellatix.Dirt
{
	using System;

	public class MatchmakingRequest
	{
		public IPlayableInfo target;
		public RoomLoadingData loadingData;
		public RoomData roomData;
		public bool failed;
		public Action<bool> callback;
	}
}
