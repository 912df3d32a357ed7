using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellatix;
using Xunit;
using Xunit.Sdk;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the start program joins it: the Resources copied to the output, a fresh persistentDataPath,
// the stand-in server on a free loopback port, the start prefab, frames with time moving on.
public sealed class GameFixture : IDisposable
{
	// Seconds of game time a frame moves on by.
	public const float step = 1f / 30;

	public Server server;
	// Warnings, errors and exceptions logged since the last Boot, "Type: message".
	public readonly List<string> problems = new List<string>();

	private readonly List<string> _dataPaths = new List<string>();

	public GameFixture()
	{
		Application.logMessageReceived += OnLog;
	}

	// A clean engine, a new server and data folder (keepData: the last boot's, as when the program starts
	// again on the same device; keepServer: the last boot's server, still running), the start prefab
	// instantiated (no frame run yet). The new server's player is one who has played before (past the
	// first-launch tutorial ride), or profile.json's new player (newPlayer).
	public void Boot(bool keepData = false, bool keepServer = false, bool newPlayer = false)
	{
		EngineHost.Reset();
		ForgetDestroyed();
		// Nor does it keep the settings read before (Registry's cache): they are read from PlayerPrefs again.
		((IDictionary)typeof(Vellatix.Private.Registry).GetField("_entries", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		if (!keepServer)
		{
			server?.Stop();
			server = new Server();
			server.Start(0);
			if (!newPlayer)
				server.seed["tutorial_1@isCompleted"] = true;
		}
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.port.ToString());
		if (!keepData)
			_dataPaths.Add(Path.Combine(Path.GetTempPath(), "dirt-tests-" + Guid.NewGuid().ToString("N")));
		var data = _dataPaths[_dataPaths.Count - 1];
		EngineHost.SetResourcesFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
		EngineHost.SetPersistentDataPath(data);
		problems.Clear();
		Assert.NotNull(EngineHost.Instantiate("Start"));
	}

	// Boot, then frames until the player is logged in and the hangar's start frame is shown.
	public void BootToMenu(float maxSeconds = 60, bool keepData = false, bool keepServer = false, bool newPlayer = false)
	{
		Boot(keepData, keepServer, newPlayer);
		RunUntil(() => AppModules.GetInstance<Vellatix.Dirt.ServerProfile>()?.isLoggedIn == true && GUIFrames.instance != null
			&& GUIFrames.instance.GetCurrentFrameInfo() == UnityEngine.Object.FindObjectOfType<GUIStartFrame>()?.frameInfo
			&& !GUIFrames.instance.InProcess(), maxSeconds, "at the main menu");
	}

	// Runs frames until cond holds; fails naming what was awaited (and the last problems logged) once
	// maxSeconds of game time have passed. Frames also give the server's thread a moment.
	public void RunUntil(Func<bool> cond, float maxSeconds = 30, string what = "the condition")
	{
		for (float t = 0; !cond(); t += step)
		{
			if (t > maxSeconds)
			{
				throw new XunitException("Waited " + maxSeconds + " s of game time for " + what + "." +
					(problems.Count > 0 ? " Logged:\n" + string.Join("\n", problems.GetRange(Math.Max(0, problems.Count - 10), Math.Min(10, problems.Count))) : ""));
			}
			AwaitAnswers();
			EngineHost.Frame(step);
			Thread.Sleep(1);
		}
	}

	// An answer that carries these profile changes (item@field keys), as the real server's rules would make them.
	public static JObject Profile(params (string key, JToken value)[] keys)
	{
		var profile = new JObject();
		foreach (var (key, value) in keys)
		{
			profile[key] = value;
		}
		return new JObject { ["profileData"] = profile };
	}

	// Frames until no command is running (the game runs one foreground command at a time).
	public void Idle()
	{
		RunUntil(() => !Enumerable.Any(Vellatix.Dirt.GameServer.instance.executedCommands), 10, "no command running");
	}

	// Frames until that popup is shown; its object.
	public GameObject WaitPopup(string popup)
	{
		var info = DB.GetItem<GUIPopupInfo>(popup);
		RunUntil(() => GUIPopups.instance.GetState(info) == GUIModuleState.Ready, 10, popup + " shown");
		return GUIPopups.instance.GetComponent(info).gameObject;
	}

	// Runs frames for that much game time.
	public void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += step)
		{
			AwaitAnswers();
			EngineHost.Frame(step);
			Thread.Sleep(1);
		}
	}

	static readonly FieldInfo _sentCommands = typeof(Vellatix.Dirt.GameServerTcp).GetField("_sentCommands", BindingFlags.Instance | BindingFlags.NonPublic);

	// Frames run far faster than real time, so a round trip on loopback (longer while code is first compiled)
	// could take the game seconds and time its commands out: a frame waits (two seconds at most) for the
	// answers the server still owes the client, as on a device, where it takes the round trip in real time.
	void AwaitAnswers()
	{
		var tcp = Vellatix.Dirt.GameServer.instance as Vellatix.Dirt.GameServerTcp;
		if (tcp == null || server == null)
			return;
		var owed = ((IDictionary)_sentCommands.GetValue(tcp)).Keys.Cast<string>().ToArray();
		for (var until = DateTime.UtcNow.AddSeconds(2); DateTime.UtcNow < until && !owed.All(server.Settled);)
			Thread.Sleep(1);
	}

	// The game keeps DB items and objects in static caches and events for the app's life. A boot in the same
	// process drops what points at the last boot's (destroyed) objects, as a new start of the app would.
	private static void ForgetDestroyed()
	{
		foreach (var type in new[] { typeof(Vellatix.Dirt.App), typeof(GameObject) }.SelectMany(t => t.Assembly.GetTypes()))
		{
			if (type.ContainsGenericParameters)
				continue;
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral)
					continue;
				var value = field.GetValue(null);
				if (value is Delegate d)
					field.SetValue(null, Delegate.Combine(d.GetInvocationList().Where(h => !Dead(h.Target)).ToArray()));
				else if (!field.IsInitOnly && (value is UnityEngine.Object || value is Array) && Dead(value))
					field.SetValue(null, null);
				else if (value is IEnumerable e && !(value is Array) && !(value is string) && e.Cast<object>().Any(Dead))
					value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
			}
		}
		// The settings cache: a new start reads them again from PlayerPrefs.
		((IDictionary)typeof(Vellatix.Private.Registry).GetField("_entries", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	private static bool Dead(object o)
	{
		if (o is DictionaryEntry entry)
			return Dead(entry.Key) || Dead(entry.Value);
		// A generic dictionary enumerates KeyValuePairs (e.g. CachedQueries' arrays of items).
		if (o != null && o.GetType().IsGenericType && o.GetType().GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
			return Dead(o.GetType().GetProperty("Key").GetValue(o)) || Dead(o.GetType().GetProperty("Value").GetValue(o));
		if (o is Array a)
			return a.Cast<object>().Any(Dead);
		return o is UnityEngine.Object u && u == null;
	}

	private void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Log)
		{
			problems.Add(type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
		}
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineHost.Reset();
		server?.Stop();
		foreach (var path in _dataPaths)
		{
			try { Directory.Delete(path, true); } catch (IOException) { }
		}
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
