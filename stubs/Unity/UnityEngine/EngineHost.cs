// Not Unity's API: the engine's side of the start program and of the tests (what the Unity player does around the game).
using System;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		// The folder Resources.Load reads (default AppContext.BaseDirectory/Resources).
		public static void SetResourcesFolder(string path)
		{
			Resources.ClearCache();
			Resources.folder = Path.GetFullPath(path);
		}

		// Moves Application.persistentDataPath (and so PlayerPrefs) to the folder.
		public static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			Application.persistentDataPath = Path.GetFullPath(path);
			PlayerPrefs.Unload();
		}

		// Scene names by build index, for SceneManager.LoadScene(int).
		public static void SetBuildScenes(params string[] sceneNames)
		{
			SceneManagement.SceneManager.buildScenes.Clear();
			SceneManagement.SceneManager.buildScenes.AddRange(sceneNames);
		}

		// Instantiates the prefab at that Resources path into the active scene (named as the prefab); null if there is none.
		public static GameObject Instantiate(string prefabPath)
		{
			var prefab = Resources.Load<GameObject>(prefabPath);
			if (prefab == null)
				return null;
			var instance = Object.Instantiate(prefab);
			instance.name = prefab.name;
			return instance;
		}

		public static bool quitRequested { get { return Application._quitRequested; } }

		// Runs exactly one frame.
		public static void Frame() { Engine.Frame(); }

		// Runs one frame as if at least that many seconds passed since the last one (the clock is moved on,
		// nothing waits); as in Unity, deltaTime is at most Time.maximumDeltaTime.
		public static void Frame(float seconds)
		{
			double missing = Engine.lastFrameRealtime + seconds - Time.realNow;
			if (missing > 0)
				Time._offset += missing;
			Engine.Frame();
		}

		// Runs frames in real time (Application.targetFrameRate, else 60 per second) until Application.Quit or the
		// time runs out, then sends OnApplicationQuit to all and saves PlayerPrefs, as the player does when it ends.
		public static void Run(float seconds = float.PositiveInfinity)
		{
			double end = Time.realNow + seconds;
			while (!Application._quitRequested && Time.realNow < end)
			{
				double start = Time.realNow;
				Engine.Frame();
				double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
				double wait = Math.Min(start + frame, end) - Time.realNow;
				if (wait > 0 && !Application._quitRequested)
					Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			Quit();
		}

		// OnApplicationQuit to every behaviour, then PlayerPrefs are saved.
		public static void Quit()
		{
			Engine.SendToAll(m => m.OnApplicationQuit);
			PlayerPrefs.Save();
		}

		// OnApplicationPause(paused) and OnApplicationFocus(!paused) to every behaviour, as when the app goes to the background and back.
		public static void Pause(bool paused)
		{
			Engine.SendToAll(m => m.OnApplicationPause, paused);
			Engine.SendToAll(m => m.OnApplicationFocus, !paused);
		}

		// A clean engine: every object destroyed (OnDisable/OnDestroy), caches, scenes, time and unsaved PlayerPrefs dropped.
		public static void Reset() { Engine.Reset(); }
	}
}
