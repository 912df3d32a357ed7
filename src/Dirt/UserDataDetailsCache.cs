namespace Vellatix.Dirt
{
	/// <summary>
	/// Other players' full profiles loaded from the server by id; the local player is answered
	/// from the profile.
	/// </summary>
	public class UserDataDetailsCache : ServerItemCache<IUserDataDetails, UserDataDetails>
	{
		protected override bool CheckData(string id, out IUserDataDetails data)
		{
			data = LocalPlayerData.instance.id == id ? LocalPlayerData.instance : null;
			return data != null;
		}
	}
}
