// Stands in for the Unity engine (UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode).
// A scene is a name. Loading one instantiates the Resources asset "Scenes/<name>" if there is one: either a prefab
// (its root becomes the scene's root object) or {"prefabs": ["Path/In/Resources", ...]} (each becomes a root object).
// The first scene (after EngineHost.Reset) is named "Start" and holds what the host instantiates.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene : IEquatable<Scene>
	{
		readonly int _handle;

		internal Scene(int handle) { _handle = handle; }

		internal SceneManager.SceneData data { get { return SceneManager.Get(_handle); } }
		public int handle { get { return _handle; } }
		public string name { get { return data?.name; } }
		/// <summary>
		/// Unity gives the scene file's project path, such as an Assets/... .unity path; this stub
		/// gives "Scenes/" plus the name, which is the Resources path the scene's content is read
		/// from.
		/// </summary>
		public string path { get { return data == null ? null : "Scenes/" + data.name; } }
		public int buildIndex { get { return data == null ? -1 : SceneManager.buildScenes.IndexOf(data.name); } }
		public bool isLoaded { get { return data != null && data.loaded; } }
		public int rootCount { get { return GetRootGameObjects().Length; } }
		public bool IsValid() { return SceneManager.IsValid(_handle); }
		public GameObject[] GetRootGameObjects() { return Engine.RootObjects(_handle).ToArray(); }

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			rootGameObjects.AddRange(Engine.RootObjects(_handle));
		}

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs._handle == rhs._handle; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs._handle != rhs._handle; }
		public bool Equals(Scene other) { return _handle == other._handle; }
		public override bool Equals(object other) { return other is Scene s && s._handle == _handle; }
		public override int GetHashCode() { return _handle; }
	}

	public static class SceneManager
	{
		internal class SceneData
		{
			public int handle;
			public string name;
			public bool loaded;
		}

		class Pending
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation operation;
			public int unload;
		}

		internal const int DontDestroyOnLoadHandle = 1;
		static readonly SceneData _dontDestroyOnLoad = new SceneData { handle = DontDestroyOnLoadHandle, name = "DontDestroyOnLoad", loaded = true };
		static readonly List<SceneData> _scenes = new List<SceneData>();
		static readonly List<Pending> _pending = new List<Pending>();
		static int _lastHandle = DontDestroyOnLoadHandle;
		static int _active;
		static int _loading;
		internal static float _levelLoadTime;
		// Scene names by build index (LoadScene(int)); EngineHost.SetBuildScenes sets them.
		internal static readonly List<string> buildScenes = new List<string>();

		static SceneManager() { Reset(); }

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return _scenes.Count; } }

		static readonly Dictionary<int, SceneData> _all = new Dictionary<int, SceneData>();

		internal static SceneData Get(int handle)
		{
			return handle == DontDestroyOnLoadHandle ? _dontDestroyOnLoad : _all.TryGetValue(handle, out var data) ? data : null;
		}

		internal static bool IsValid(int handle) { return handle == DontDestroyOnLoadHandle || _scenes.Exists(s => s.handle == handle); }

		static SceneData Add(string name)
		{
			var data = new SceneData { handle = ++_lastHandle, name = name };
			_all[data.handle] = data;
			_scenes.Add(data);
			return data;
		}

		// The scene new objects go to.
		internal static int sceneForNewObjects { get { return _loading != 0 ? _loading : _active; } }

		internal static void Reset()
		{
			_scenes.Clear();
			_all.Clear();
			_pending.Clear();
			var start = Add("Start");
			start.loaded = true;
			_active = start.handle;
			_loading = 0;
			_levelLoadTime = 0f;
		}

		public static Scene GetActiveScene() { return new Scene(_active); }
		public static Scene GetSceneAt(int index) { return new Scene(_scenes[index].handle); }

		public static Scene GetSceneByName(string name)
		{
			var data = _scenes.Find(s => s.name == name);
			return new Scene(data != null ? data.handle : 0);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.IsValid() || scene.handle == DontDestroyOnLoadHandle)
				return false;
			if (scene.handle != _active)
			{
				var previous = new Scene(_active);
				_active = scene.handle;
				Fire(() => activeSceneChanged?.Invoke(previous, scene));
			}
			return true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null)
				return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go._scene = DontDestroyOnLoadHandle;
		}

		// Loading is done at the start of the next frame, as in Unity.
		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
			{
				Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
				return null;
			}
			return LoadSceneAsync(buildScenes[sceneBuildIndex], mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			// Any name is queued here. A name with no "Scenes/<name>" asset in Resources loads as
			// an empty scene, unlike Unity, which logs an error and returns null for a scene that
			// is not in the build settings.
			var operation = new AsyncOperation();
			_pending.Add(new Pending { name = sceneName, mode = mode, operation = operation });
			return operation;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.IsValid())
				return null;
			var operation = new AsyncOperation();
			_pending.Add(new Pending { unload = scene.handle, operation = operation });
			return operation;
		}

		// Called by the player loop at the start of a frame.
		internal static void Update()
		{
			foreach (var pending in _pending.ToArray())
			{
				// Unity moves a load's progress forward over several frames. Here a load waits at
				// 0.9 while activation is held back; otherwise it finishes in one step at the
				// first Update after the call.
				if (pending.unload == 0 && !pending.operation.allowSceneActivation)
				{
					pending.operation._progress = 0.9f;
					continue;
				}
				_pending.Remove(pending);
				if (pending.unload != 0)
					Unload(Get(pending.unload));
				else
					Load(pending.name, pending.mode);
				pending.operation.Complete();
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var old in _scenes.ToArray())
					Unload(old);
			var data = Add(name);
			if (mode == LoadSceneMode.Single)
				SetActiveScene(new Scene(data.handle));
			_loading = data.handle;
			try
			{
				foreach (var prefab in Resources.LoadScenePrefabs(name))
				{
					var root = (GameObject)Object.Instantiate(prefab);
					root.name = prefab.name;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			_loading = 0;
			data.loaded = true;
			if (mode == LoadSceneMode.Single)
				_levelLoadTime = Time.time;
			Fire(() => sceneLoaded?.Invoke(new Scene(data.handle), mode));
		}

		static void Unload(SceneData data)
		{
			// Unity refuses to unload the last loaded scene and moves the active scene to another
			// loaded one. This stub unloads any scene it lists and leaves the active handle
			// unchanged.
			if (data == null || !_scenes.Contains(data))
				return;
			foreach (var root in Engine.RootObjects(data.handle))
				Object.DestroyImmediate(root);
			_scenes.Remove(data);
			data.loaded = false;
			Fire(() => sceneUnloaded?.Invoke(new Scene(data.handle)));
		}

		static void Fire(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
