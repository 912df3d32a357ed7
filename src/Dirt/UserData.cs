using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Another player as the server sends them (clan members, chat authors).
	/// </summary>
	public class UserData : IUserData, IJsonDecoding
	{
		public string id { get; private set; }
		public string name { get; private set; }
		public AvatarInfo avatar { get; private set; }
		public string avatarUrl { get; private set; }
		public CountryInfo country { get; private set; }
		public int rating { get; private set; }

		public virtual void Decode(IDictionary<string, object> jsonObject)
		{
			id = jsonObject.GetString("_id", string.Empty);
			name = jsonObject.GetString("userName", string.Empty);
			avatar = jsonObject.GetAvatarOrDefault(id);
			avatarUrl = jsonObject.GetString("avatarUrl", null);
			country = jsonObject.GetDBItem<CountryInfo>("countryCode", null);
			rating = jsonObject.GetInt32("globalRating", 0);
		}
	}

	public static class UserDataUtils
	{
		/// <summary>
		/// Whether a server item is the local player, by server id.
		/// </summary>
		public static bool IsLocalPlayer(this IServerItem item)
		{
			var serverId = AppModules.GetInstance<ServerProfile>().serverId;
			return item != null && !string.IsNullOrEmpty(serverId) && item.id == serverId;
		}
	}
}
