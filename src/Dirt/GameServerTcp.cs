using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// The transport: a TCP connection to serverInfo's host and port (GAME_SERVER_HOST and
	/// GAME_SERVER_PORT override them), one JSON object a line each way. Sends {guid, command,
	/// data}; an answer {guid, result} finishes its command, a pushed {action, data} goes to
	/// GotMessage. Lines are read on a background thread and handled in Update.
	/// </summary>
	public class GameServerTcp : GameServer
	{
		TcpClient _client;
		StreamWriter _writer;
		volatile bool _connected;
		bool _wasConnected;

		readonly ConcurrentQueue<string> _received = new ConcurrentQueue<string>();
		readonly Dictionary<string, ServerCommand> _sentCommands = new Dictionary<string, ServerCommand>();

		public override string host
		{
			get
			{
				return Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? base.host;
			}
		}

		public int port
		{
			get
			{
				int port;
				return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : serverInfo.port;
			}
		}

		public override bool connected
		{
			get
			{
				return _connected;
			}
		}

		// A server object connects and logs in as soon as it starts.
		void Start()
		{
			Reconnect();
		}

		protected override void InitCommand(ServerCommand command)
		{
			command.data = new Hash();
			command.options = new Hash();
			base.InitCommand(command);
		}

		protected override IEnumerator C_Connect()
		{
			Disconnect();
			var client = new TcpClient();
			Task connect = client.ConnectAsync(host, port);
			float endTime = Time.realtimeSinceStartup + timeout;
			while (!connect.IsCompleted && Time.realtimeSinceStartup < endTime)
			{
				yield return 0;
			}
			if (connect.Status != TaskStatus.RanToCompletion)
			{
				Debug.LogWarning("Can't connect to " + host + ":" + port);
				client.Close();
				yield break;
			}
			_client = client;
			NetworkStream stream = client.GetStream();
			_writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
			_connected = _wasConnected = true;
			new Thread(() => Receive(client, new StreamReader(stream))) { IsBackground = true }.Start();
		}

		void Receive(TcpClient client, StreamReader reader)
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					_received.Enqueue(line);
				}
			}
			catch (Exception)
			{
			}
			// A reader of an older connection must not mark the current one lost.
			if (client == _client)
			{
				_connected = false;
			}
		}

		public override void StartCommand(ServerCommand command)
		{
			// Unsent or unanswered commands end through the command timeout.
			if (!_connected)
			{
				return;
			}
			_sentCommands[command.guid] = command;
			var request = new Hash();
			request.Set("guid", command.guid);
			request.Set("command", command.commandName);
			request.Set("data", command.data);
			try
			{
				_writer.WriteLine(request.ToString());
			}
			catch (Exception e)
			{
				Debug.LogWarning("Send failed: " + e.Message);
				_connected = false;
			}
		}

		void Update()
		{
			string line;
			while (_received.TryDequeue(out line))
			{
				Hash message = Hash.FromString(line);
				string guid = message.GetString("guid", null);
				if (guid != null)
				{
					ServerCommand command;
					// An answer that arrives after its command timed out is dropped.
					if (_sentCommands.TryGetValue(guid, out command) && _sentCommands.Remove(guid) && !command.timeout)
					{
						FinishCommand(command, message.GetChildOrCreate("result"));
					}
				}
				else
				{
					GotMessage(new GameServerMessage { action = message.GetString("action", null), data = message.GetChildOrCreate("data") });
				}
			}
			if (_wasConnected && !_connected)
			{
				Debug.LogWarning("Disconnected from server");
				_wasConnected = false;
				_sentCommands.Clear();
				OnStateChanged();
			}
		}

		public override void Disconnect()
		{
			_connected = _wasConnected = false;
			_sentCommands.Clear();
			if (_client != null)
			{
				_client.Close();
				_client = null;
			}
		}

		void OnDestroy()
		{
			Disconnect();
		}
	}
}
