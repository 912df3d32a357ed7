// Stands in for the game's own server (not the game's code): TCP on 127.0.0.1, one JSON object a
// line each way. Requests {guid, command, data} get {guid, result}. One profile per player id is
// kept in memory, seeded from profile.json beside the program. After a *StartRide command it pushes
// the room (startRide) to that client, with the track and bots of server.json beside the program.
// Synced changes and a finished tutorial level's completion are kept in the profile and answered in
// profileData. Clans: ServerClans.cs. Login answers the app version of server.json. getToken issues a
// transfer token for the player; syncWithToken with it answers that player's profile, and the device logs
// in to that player from then on; any other token is refused with an error. getOnlineUsers counts the
// players connected.
// It applies no game rules. It keeps the commands it received with their data, for tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class Server
	{
		readonly ConcurrentDictionary<string, JObject> _profiles = new ConcurrentDictionary<string, JObject>();
		readonly ConcurrentDictionary<TcpClient, string> _clients = new ConcurrentDictionary<TcpClient, string>();
		// Transfer tokens issued, with their player; devices synced with one, with the player they log in to.
		readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();
		readonly ConcurrentDictionary<string, string> _links = new ConcurrentDictionary<string, string>();
		readonly List<(string command, JObject data)> _received = new List<(string, JObject)>();
		readonly List<(string command, Action send)> _held = new List<(string, Action)>();
		readonly JObject _seed;
		readonly JObject _data;
		TcpListener _listener;
		int _rooms;

		public int port { get; private set; }

		// Each received command's name, as it comes (null: not logged).
		public Action<string> log;

		// Set by tests before login: the profile a new player starts with (item@field keys).
		public JObject seed { get { return _seed; } }

		// Keys a test merges into the answer to a command of that name (e.g. the profileData changes
		// the real server's rules would make).
		public readonly ConcurrentDictionary<string, JObject> answers = new ConcurrentDictionary<string, JObject>();

		// Guids of the commands answered or held back: the rest of what a client sent, it is still owed.
		readonly ConcurrentDictionary<string, bool> _settled = new ConcurrentDictionary<string, bool>();

		// Names of commands whose answers a test holds back until Release (or for good: the client times out).
		public readonly HashSet<string> hold = new HashSet<string>();

		public Server()
		{
			_seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "profile.json")));
			_data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server.json")));
			SeedClans();
		}

		// Listens on 127.0.0.1 at that port (0: any free port, see port).
		public void Start(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			this.port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			TcpListener listener = _listener;
			new Thread(() => Accept(listener)) { IsBackground = true }.Start();
		}

		// Stops listening and closes every connection.
		public void Stop()
		{
			_listener?.Stop();
			foreach (TcpClient client in _clients.Keys)
			{
				client.Close();
			}
		}

		// Pushes a message {action, data} to every connected client, as the server does for room events.
		public void Push(string action, JObject data)
		{
			foreach (TcpClient client in _clients.Keys)
			{
				Send(client, Message(action, data));
			}
		}

		static string Message(string action, JObject data)
		{
			return new JObject { { "action", action }, { "data", data } }.ToString(Formatting.None);
		}

		static void Send(TcpClient client, string line)
		{
			var bytes = System.Text.Encoding.UTF8.GetBytes(line + "\n");
			lock (client)
			{
				client.GetStream().Write(bytes, 0, bytes.Length);
			}
		}

		// Sends the held answers to that command and holds it no more.
		public void Release(string command)
		{
			(string command, Action send)[] due;
			lock (_held)
			{
				hold.Remove(command);
				due = _held.Where(h => h.command == command).ToArray();
				_held.RemoveAll(h => h.command == command);
			}
			foreach (var h in due)
			{
				h.send();
			}
		}

		// Whether the command of that guid has been answered or held back.
		public bool Settled(string guid)
		{
			return _settled.ContainsKey(guid);
		}

		// The commands received so far, in order, with their data.
		public (string command, JObject data)[] Received()
		{
			lock (_received)
			{
				return _received.ToArray();
			}
		}

		// The data of each received command of that name, in order.
		public JObject[] Received(string command)
		{
			return Received().Where(c => c.command == command).Select(c => c.data).ToArray();
		}

		void Accept(TcpListener listener)
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					_clients[client] = "";
					Task.Run(() => Serve(client));
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var reader = new StreamReader(client.GetStream()))
			{
				string playerId = null;
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						if (line.Trim().Length == 0)
						{
							continue;
						}
						var request = JObject.Parse(line);
						string command = (string)request["command"];
						var data = request["data"] as JObject ?? new JObject();
						log?.Invoke("< " + command);
						lock (_received)
						{
							_received.Add((command, (JObject)data.DeepClone()));
						}
						var pushes = new List<string>();
						string answer = new JObject { { "guid", request["guid"] }, { "result", Answer(command, data, ref playerId, pushes) } }.ToString(Formatting.None);
						_clients[client] = playerId ?? "";
						Action send = () => { lock (client) { Send(client, answer); pushes.ForEach(m => Send(client, m)); } };
						lock (_held)
						{
							if (hold.Contains(command))
							{
								_held.Add((command, send));
								_settled[(string)request["guid"] ?? ""] = true;
								continue;
							}
						}
						send();
						_settled[(string)request["guid"] ?? ""] = true;
					}
				}
				catch (IOException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
			}
			_clients.TryRemove(client, out _);
		}

		// The answer to a command; what to push to its client after it goes into pushes.
		JObject Answer(string command, JObject data, ref string playerId, List<string> pushes)
		{
			var result = new JObject { { "result", true } };
			switch (command)
			{
				case "login":
					playerId = (string)(data["ids"] as JArray)?.First ?? "player";
					playerId = _links.TryGetValue(playerId, out string linked) ? linked : playerId;
					result["id"] = playerId;
					result["version"] = _data["version"];
					result["serverDateTime"] = Now();
					result["profileData"] = Profile(playerId);
					break;
				case "getServerTime":
					result["serverDateTime"] = Now();
					break;
				case "getToken":
					string token = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
					_tokens[token] = playerId ?? "player";
					result["token"] = token;
					result["finishedAt"] = Now(1);
					break;
				case "syncWithToken":
					if (playerId != null && _tokens.TryGetValue((string)data["token"] ?? "", out string owner))
					{
						_links[playerId] = owner;
						playerId = owner;
						result["profileData"] = Profile(owner);
					}
					else
					{
						result["result"] = false;
						result["error"] = "unknown token";
					}
					break;
				case "getOnlineUsers":
					result["onlineUsersCount"] = _clients.Values.Count(id => id.Length > 0);
					break;
				case "tutorialFinishRide":
					// The finished tutorial level is completed for that player (TutorialLevelEntry reads item@isCompleted).
					result["profileData"] = Keep(Profile(playerId), new JArray(new JObject { { "item", data["item"] }, { "isCompleted", true } }));
					break;
			}
			AnswerClan(command, data, playerId ?? "player", result);
			if (data["changes"] is JArray changes)
			{
				result["profileData"] = Keep(Profile(playerId), changes);
			}
			if (answers.TryGetValue(command, out JObject keys))
			{
				result.Merge(keys.DeepClone());
			}
			if (command.EndsWith("StartRide") && (bool)result["result"])
			{
				pushes.Add(Message("startRide", Room(data, playerId)));
			}
			return result;
		}

		// Stores each synced change {item, field: value...} in the profile under item@field, the key its
		// loader reads (a counter's progress is read as its count: LocalGameCounter, GameCases.cs), and
		// returns the keys stored.
		static JObject Keep(JObject profile, JArray changes)
		{
			var kept = new JObject();
			foreach (JObject change in changes.OfType<JObject>())
			{
				foreach (JProperty field in change.Properties().Where(f => f.Name != "item"))
				{
					kept[(string)change["item"] + "@" + (field.Name == "progress" ? "count" : field.Name)] = field.Value;
				}
			}
			lock (profile)
			{
				profile.Merge(kept);
			}
			return kept;
		}

		JObject Profile(string playerId)
		{
			return _profiles.GetOrAdd(playerId ?? "player", id => (JObject)_seed.DeepClone());
		}

		// The room a ride starts in, as RoomData decodes it: the player, from the bike and rider the
		// command sent (none sent: not listed, the client keeps its own), and the bots and track of server.json.
		JObject Room(JObject data, string playerId)
		{
			var users = new JArray();
			if (data["bikeData"] != null)
			{
				var profile = Profile(playerId);
				var user = new JObject { { "id", playerId }, { "name", profile["userName"] }, { "level", profile["level@count"] }, { "bikeData", data["bikeData"] }, { "riderData", data["riderData"] } };
				foreach (string key in new[] { "userSmiles", "userAvatar", "userBackground", "userAnimation" }.Where(k => profile[k] != null))
				{
					user[key] = profile[key];
				}
				users.Add(user);
			}
			return new JObject { { "roomId", "room_" + Interlocked.Increment(ref _rooms) }, { "masterId", playerId }, { "users", users }, { "bots", _data["bots"].DeepClone() }, { "track", _data["track"] } };
		}

		// The time now, or in that many hours.
		static string Now(double hours = 0)
		{
			return DateTime.UtcNow.AddHours(hours).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
		}
	}
}
