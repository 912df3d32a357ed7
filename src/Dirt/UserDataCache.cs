namespace Vellatix.Dirt
{
	/// <summary>
	/// Other players' data loaded from the server by id; the local player is answered from the
	/// profile.
	/// </summary>
	public class UserDataCache : ServerItemCache<IUserData, UserData>
	{
		protected override bool CheckData(string id, out IUserData data)
		{
			data = LocalPlayerData.instance.id == id ? LocalPlayerData.instance : null;
			return data != null;
		}
	}
}
