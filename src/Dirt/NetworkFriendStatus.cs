namespace Vellatix.Dirt
{
	/// <summary>
	/// What a friend is doing; any status other than Online and the playing ones reads as offline.
	/// </summary>
	public enum NetworkFriendStatus
	{
		Offline,
		Online,
		PlayingStoryline,
		PlayingQuickRace,
		PlayingWithFriend,
	}
}
