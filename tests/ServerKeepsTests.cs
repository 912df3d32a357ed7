using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Views;
using Xunit;

/// <summary>
/// What the game's server keeps for the client, through the booted game against the stand-in server: synced
/// changes come back at the next login; a clan another player made is found, joined and chatted in.
/// </summary>
[Collection("Game")]
public class ServerKeepsTests
{
	readonly GameFixture _game;

	public ServerKeepsTests(GameFixture game)
	{
		_game = game;
	}

	// A tutorial action's count is synced once; after a reconnect the login brings it back, so it is not sent again.
	[Fact]
	public void SyncedTutorialActionIsKeptAcrossLogins()
	{
		_game.BootToMenu();
		var entry = AppModules.GetInstance<Tutorial>().GetActionEntry(DB.GetItem<TutorialActionInfo>("tutorial_action_1"));
		AppModules.GetInstance<AppActions>().GetAction(DB.GetItem<AppActionInfo>("tutorial_hint")).StartAction(false, null);
		_game.RunUntil(() => _game.server.Received("syncTutorialActions").Length > 0 && !entry.changed, 10, "the count synced");

		_game.server.Stop();
		_game.RunUntil(() => App.instance.GetState() == AppState.ServerDisconnected, 5, "the disconnected state");
		_game.server.Start(_game.server.port);
		UnityEngine.EngineHost.Pause(true);
		UnityEngine.EngineHost.Pause(false);
		_game.RunUntil(() => App.instance.GetState() == AppState.Ready, 15, "ready again");
		_game.Run(1);
		Assert.Equal(2, _game.server.Received("login").Length);
		Assert.Equal(1, entry.syncedUsageCount);
		Assert.Equal(1, entry.currentUsageCount);
		Assert.Single(_game.server.Received("syncTutorialActions"));
	}

	// Another player's device: its own connection to the server, one JSON object a line each way.
	sealed class OtherPlayer : IDisposable
	{
		readonly TcpClient _tcp;
		readonly StreamReader _reader;
		readonly Queue<JObject> _pushed = new Queue<JObject>();

		public OtherPlayer(int port, string id)
		{
			_tcp = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 5000 };
			_reader = new StreamReader(_tcp.GetStream());
			Call("login", new JObject { ["ids"] = new JArray(id) });
		}

		// Sends the command and returns the result of its answer (messages pushed meanwhile are kept).
		public JObject Call(string command, JObject data)
		{
			var guid = Guid.NewGuid().ToString();
			var line = new JObject { ["guid"] = guid, ["command"] = command, ["data"] = data }.ToString(Formatting.None) + "\n";
			var bytes = System.Text.Encoding.UTF8.GetBytes(line);
			_tcp.GetStream().Write(bytes, 0, bytes.Length);
			for (var answer = Read(); ; answer = Read())
			{
				if ((string)answer["guid"] == guid)
					return (JObject)answer["result"];
				_pushed.Enqueue(answer);
			}
		}

		// The data of the next message pushed with that action.
		public JObject Pushed(string action)
		{
			for (var message = _pushed.Count > 0 ? _pushed.Dequeue() : Read(); ; message = _pushed.Count > 0 ? _pushed.Dequeue() : Read())
			{
				if ((string)message["action"] == action)
					return (JObject)message["data"];
			}
		}

		JObject Read()
		{
			return JObject.Parse(_reader.ReadLine());
		}

		public void Dispose()
		{
			_tcp.Close();
		}
	}

	// Another player makes a clan; the game's player finds it, joins it, and a message sent from its chat
	// reaches both.
	[Fact]
	public void ClanOfAnotherPlayerIsFoundJoinedAndItsChatReachesBoth()
	{
		_game.BootToMenu();
		var me = AppModules.GetInstance<ServerProfile>().serverId;
		using (var owner = new OtherPlayer(_game.server.port, "owner_1"))
		{
			var made = owner.Call("createClan", new JObject { ["clanName"] = "Clay Kings", ["clanLogo"] = "clan_logo_1", ["clanCountry"] = "DE", ["ratingRestriction"] = 0 });

			var frames = GUIFrames.instance;
			frames.Show(DB.GetItem<GUIFrameInfo>("Clans"));
			_game.RunUntil(() => !frames.InProcess() && frames.GetCurrentFrameInfo().name == "Clans", 10, "the clans frame");
			var clans = frames.GetCurrentFrame().GetComponent<GUIViewClans>();
			var search = frames.GetCurrentFrame().GetComponentInChildren<GUIViewClanSearcher>();
			search.clanName = "clay";
			search.FindClans();
			_game.RunUntil(() => search.hasSearchResult, 10, "the search result");
			var found = Assert.Single(search.searchResult);
			Assert.Equal((string)made["clanData"]["_id"], found.id);
			Assert.Equal(1, found.memberCount);

			clans.module.JoinClan(found);
			_game.RunUntil(() => clans.hasClan, 10, "the clan joined");
			var members = clans.module.currentClanData.members;
			Assert.Equal(new[] { "owner_1", me }, members.Select(m => m.id));
			Assert.Equal(new[] { ClanMemberRoleCode.Owner, ClanMemberRoleCode.Member }, members.Select(m => m.role));
			Assert.Equal("DE", clans.currentClanData.country.name);

			var chat = frames.GetCurrentFrame().GetComponentInChildren<GUIViewClanChat>();
			_game.RunUntil(() => chat.historyLoaded, 10, "the chat history");
			chat.messageText = "race?";
			chat.SendChatMessage();
			_game.RunUntil(() => chat.messages.Count == 1, 10, "the message");
			var mine = (Vellatix.Dirt.ChatMessages.ChatUserMessage)chat.messages[0];
			Assert.Equal(("race?", me), (mine.text, mine.userId));
			var theirs = owner.Pushed("serverChatMessage");
			Assert.Equal(("race?", me, found.id), ((string)theirs["text"], (string)theirs["userId"], (string)theirs["clanId"]));
		}
	}
}
