namespace Vellatix.Dirt
{
	/// <summary>
	/// Who drives a rider in a ride.
	/// </summary>
	public enum RidePlayerType
	{
		LocalPlayer,
		OtherPlayer,
		Bot,
		Ghost,
	}
}
