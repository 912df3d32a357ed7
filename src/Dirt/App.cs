/*
 * Global application object: at startup it picks the supported platform with the lowest priority
 * value and that platform's build, then waits for the hangar menu and for scene loading before
 * raising reloadSettings and gameStart. It derives an AppState from the server and profile status
 * and raises appStateChanged only when that state changes. Pause, unpause and quit are passed to
 * the registered listeners and the static events, and the registry is saved on pause and on quit.
 * After an unpause once the game has started, it watches the connection briefly and reconnects if
 * it dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix.Composition;
using Vellatix.Private;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class App : MonoBehaviour
	{
		public static event Action<AppState> appStateChanged;
		public static event Action appUnpaused;
		public static event Action appPaused;
		public static event Action appQuited;
		public static event Action gameStart;
		public static event Action reloadSettings;
		public static event Action mainMenuLoaded;

		public SettingInfo termsOfUseInfo;
		private AppState _state;
		private bool _gameStarted;
		private bool _menuWasLoaded;

		public static App instance {get {return _instance;}}

		public bool isMainMenu {get {return HangarMenu.instance != null;}}
		public static bool isQuited { get; private set; }
		public BuildInfo buildInfo { get; private set;}
		public AppPlatformInfo platformInfo { get; private set; }
		public AppConstantsInfo constatns { get; private set; }

		
		private static App _instance;
		/// <summary>
		/// Sorted by priority after each add, so pause, unpause and quit reach the listeners in
		/// priority order.
		/// </summary>
		private static readonly List<AppListner> _listners = new List<AppListner>();
		
		private void Awake()
		{
			// Platform and constants are read here in Awake, while buildInfo waits for Start and
			// stays null if no platform is supported.
			MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
			
			platformInfo = FindCurrentPlatform();
			Debug.Log("Current app platform: " + platformInfo, platformInfo);
			constatns = DB.GetItem<AppConstantsInfo>();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}

		private void Start()
		{
			if (platformInfo == null)
			{
				Debug.LogError("No app platform info");
				return;
			}
			buildInfo = FindBuild(platformInfo);
			Debug.Log("Current build: " + buildInfo, buildInfo);
			RefreshAppState();
			StartCoroutine(C_StartGame());
		}

		public static void AddListner(AppListner listner)
		{
			_listners.Add(listner);
			ArrayUtils.Sort(_listners, l => l.priority);
		}

		public static void RemoveListner(AppListner listner)
		{
			_listners.Remove(listner);
		}

		IEnumerator C_StartGame()
		{
			// Checks at end of frame until the hangar menu exists, then waits until no scene is
			// loading before marking the game started.
			while (!isMainMenu)
				yield return new WaitForEndOfFrame();

			//wait scene
			var scenes = Scenes.instance;
			while (scenes.sceneLoading)
				yield return 0;
			
			
			_gameStarted = true;
			CommonUtils.SafeInvoke(reloadSettings);
			Debug.Log("Game start");
			CommonUtils.SafeInvoke(gameStart);
		}
		
		private void OnApplicationPause(bool pause)
		{
			// Any running connection check is stopped first, so a pause cancels it and repeated
			// unpauses never run two checks at once.
			MonoBehaviourUtils.StopCoroutine(this, C_CheckConnection);
			
			if (pause)
			{
				Debug.Log("Pause");
				_listners.ForEach(l => l.InvokeAppPaused());
				CommonUtils.SafeInvoke(appPaused);
				Registry.SaveAll();
			}
			else
			{
				Debug.Log("Unpause");
				_listners.ForEach(l => l.InvokeAppUnpaused());
				CommonUtils.SafeInvoke(appUnpaused);
			}

			if (!pause && _gameStarted)
				MonoBehaviourUtils.StartCoroutine(this, C_CheckConnection);
		}

		void OnApplicationQuit()
		{
			Debug.Log("Quit");
			_listners.ForEach(l => l.InvokeAppQuited());
			CommonUtils.SafeInvoke(appQuited);
			Registry.SaveAll();
		}

		IEnumerator C_CheckConnection()
		{
			var server = GameServer.instance;
			// Gives the connection one real-time second: the loop ends early only if the server
			// disconnects, so a drop at 0.3 s leads to an immediate reconnect.
			var endTime = Time.realtimeSinceStartup + 1f;
			
			//wait connection while some time
			while (server.connected && Time.realtimeSinceStartup < endTime)
				yield return 0;
			
			if (!server.connected)
			{
				Debug.Log("Disconnect while app pause handler");
				server.Reconnect();
			}
		}

		void OnSceneReady()
		{
			// The first scene shown only sets _menuWasLoaded, so mainMenuLoaded fires on later
			// main-menu shows but not on the first.
			if (isMainMenu && _menuWasLoaded)
			{
				CommonUtils.SafeInvoke(mainMenuLoaded);
			}
			
			_menuWasLoaded = true;
		}

		public void RefreshAppState()
		{
			var newState = GetState();
			// Subscribers hear only real transitions; repeated events that give the same state are
			// ignored.
			if (_state != newState)
			{
				_state = newState;
				Debug.Log("App state: " + _state);
				CommonUtils.SafeInvoke(appStateChanged, _state);
			}
		}

		public AppState GetState()
		{
			var gameConnection = GameServer.instance;
			var profile = AppModules.GetInstance<ServerProfile>();
			
			// Connecting is checked before disconnection: a server that is not initialized or is
			// connecting, or a profile that is relogging, reads as ServerConnecting, while a
			// connected server with a profile that is not logged in gives ServerDisconnected.
			if (!gameConnection.isInited || gameConnection.connecting || profile.isRelogin)
				return AppState.ServerConnecting;

			if (!gameConnection.connected || !profile.isLoggedIn)
				return AppState.ServerDisconnected;
				
			return AppState.Ready;
		}

		private void OnEnable()
		{
			ServerBase.inited += RefreshAppState;
			ServerBase.stateChanged += RefreshAppState;
			ServerProfile.loggedIn += RefreshAppState;
			ServerProfile.loginFailed += RefreshAppState;
			ServerProfile.loggedOut += RefreshAppState;
			Scenes.SceneShow += OnSceneReady;
		}

		private void OnDisable()
		{
			ServerBase.inited -= RefreshAppState;
			ServerBase.stateChanged -= RefreshAppState;
			ServerProfile.loggedIn -= RefreshAppState;
			ServerProfile.loginFailed -= RefreshAppState;
			ServerProfile.loggedOut -= RefreshAppState;
			Scenes.SceneShow -= OnSceneReady;
		}

		public void ClearSettings()
		{
			// Wipes PlayerPrefs and every registry store, then reloads the profile and every
			// setting so the values in memory match the cleared storage.
			PlayerPrefs.DeleteAll();
			var items = DB.GetItems<DBStore>();
			ArrayUtils.ForEach(items, Registry.Clear);
			CommonUtils.SafeInvoke(reloadSettings);
			
			//profile
			AppModules.GetInstance<ServerProfile>().ReloadProfile();
			
			var settings = AppModules.GetInstance<AppSettings>();
			ArrayUtils.ForEach(DB.GetItems<AppSettingInfo>(), i => settings.GetSetting(i).UpdateSetting());
		}

		public static AppPlatformInfo FindCurrentPlatform()
		{
			// Of the supported platforms, the one with the smallest priority value is chosen; for
			// example, priorities 2 and 5 pick the 2.
			return ArrayUtils.MinElement(LinqReplacement.Where(DB.GetItems<AppPlatformInfo>(), p => p.Supported()), p => p.priority);
		}

		public static BuildInfo FindBuild(AppPlatformInfo platformInfo)
		{
			return LinqReplacement.FirstOrDefault(DB.GetItems<BuildInfo>(), b => b.platformInfo == platformInfo);
		}
	}
}
