// Stands in for the game's own server (not the game's code): its clans. They are kept in memory, seeded
// from the clans of server.json (a new one starts from its newClan); a clan keeps its members as {_id, role}
// and shows them with their user data (the player's profile, else server.json's users). A player is in one
// clan at most. Chat messages are kept per clan and pushed to its connected members. Quest rewards a player
// claimed are no longer listed to that player. No game rules: no prices, ratings or rewards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class Server
	{
		const int OwnerRole = 10, MemberRole = 0, UserMessageCode = 1;

		readonly List<JObject> _clans = new List<JObject>();
		readonly Dictionary<string, JArray> _chats = new Dictionary<string, JArray>();
		readonly Dictionary<string, HashSet<string>> _claimed = new Dictionary<string, HashSet<string>>();

		void SeedClans()
		{
			foreach (JObject seed in _data["clans"])
			{
				var clan = (JObject)seed.DeepClone();
				_chats[(string)clan["_id"]] = (JArray)clan["chatHistory"] ?? new JArray();
				clan.Remove("chatHistory");
				_clans.Add(clan);
			}
		}

		// Answers a clan command (or login's clanData) into result; other commands are left as they are.
		void AnswerClan(string command, JObject data, string playerId, JObject result)
		{
			lock (_clans)
			{
				JObject clan = _clans.FirstOrDefault(c => Member(c, playerId) != null);
				switch (command)
				{
					case "login":
					case "reloadClan":
						break;
					case "claimClanQuestReward":
						Claimed(playerId).Add((string)data["rewardId"]);
						break;
					case "createClan":
						Leave(clan, playerId);
						clan = (JObject)_data["newClan"].DeepClone();
						clan["_id"] = "clan_" + (_clans.Count + 1);
						foreach (string key in new[] { "clanName", "clanLogo", "clanCountry", "ratingRestriction" })
						{
							clan[key] = data[key];
						}
						clan["members"] = new JArray(new JObject { { "_id", playerId }, { "role", OwnerRole } });
						_clans.Add(clan);
						_chats[(string)clan["_id"]] = new JArray();
						break;
					case "joinClan":
						var joined = Clan((string)data["clanId"]);
						if (joined == null)
						{
							result["result"] = false;
							return;
						}
						Leave(clan, playerId);
						clan = joined;
						((JArray)clan["members"]).Add(new JObject { { "_id", playerId }, { "role", MemberRole } });
						break;
					case "leaveClan":
						Leave(clan, playerId);
						return;
					case "findClan":
						string text = (string)data["clanName"] ?? "";
						result["clans"] = new JArray(_clans.Where(c => ((string)c["clanName"]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Select(c => ClanData(c, playerId)));
						return;
					case "loadClanData":
						result["items"] = new JArray(Ids(data).Select(Clan).Where(c => c != null).Select(c => ClanData(c, playerId)));
						return;
					case "loadUsersData":
						result["items"] = new JArray(Ids(data).Select(User).Where(u => u != null));
						return;
					case "loadChatHistory":
						result["chatHistory"] = clan == null ? new JArray() : _chats[(string)clan["_id"]].DeepClone();
						return;
					case "sendChatMessage":
						if (clan == null)
						{
							result["result"] = false;
							return;
						}
						var message = new JObject { { "messageType", UserMessageCode }, { "userId", playerId }, { "clanId", clan["_id"] }, { "createdAt", Now() }, { "text", data["text"] } };
						_chats[(string)clan["_id"]].Add(message);
						foreach (var connection in _clients.Where(c => Member(clan, c.Value) != null))
						{
							try
							{
								Send(connection.Key, Message("serverChatMessage", message));
							}
							catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
							{
							}
						}
						return;
					default:
						return;
				}
				if (clan != null)
				{
					result["clanData"] = ClanData(clan, playerId);
				}
			}
		}

		JObject Clan(string id)
		{
			return _clans.FirstOrDefault(c => (string)c["_id"] == id);
		}

		static JObject Member(JObject clan, string playerId)
		{
			return clan?["members"].OfType<JObject>().FirstOrDefault(m => (string)m["_id"] == playerId);
		}

		static void Leave(JObject clan, string playerId)
		{
			Member(clan, playerId)?.Remove();
		}

		static IEnumerable<string> Ids(JObject data)
		{
			return (data["ids"] as JArray ?? new JArray()).Values<string>();
		}

		HashSet<string> Claimed(string playerId)
		{
			if (!_claimed.TryGetValue(playerId, out HashSet<string> claimed))
			{
				_claimed[playerId] = claimed = new HashSet<string>();
			}
			return claimed;
		}

		// The clan as ClanDataDetails, ClanChat (onlineMembers) and ClanQuests decode it, for that player.
		JObject ClanData(JObject clan, string playerId)
		{
			var result = (JObject)clan.DeepClone();
			var members = clan["members"].OfType<JObject>().ToArray();
			result["members"] = new JArray(members.Select(m =>
			{
				var user = User((string)m["_id"]) ?? new JObject { { "_id", m["_id"] } };
				user["role"] = m["role"];
				return user;
			}));
			result["memberCount"] = members.Length;
			result["onlineMembers"] = new JArray(members.Select(m => (string)m["_id"]).Where(id => _clients.Values.Contains(id)));
			result["questRewards"] = new JArray((result["questRewards"] ?? new JArray()).Where(r => !Claimed(playerId).Contains((string)r["id"])));
			return result;
		}

		// A user as UserData decodes it: a player from the profile, else one of server.json's users.
		JObject User(string id)
		{
			if (_profiles.TryGetValue(id, out JObject profile))
			{
				var user = new JObject { { "_id", id } };
				foreach (string key in new[] { "userName", "countryCode", "globalRating", "userAvatar" })
				{
					if (profile[key] != null)
					{
						user[key] = profile[key].DeepClone();
					}
				}
				return user;
			}
			return (JObject)_data["users"].FirstOrDefault(u => (string)u["_id"] == id)?.DeepClone();
		}
	}
}
