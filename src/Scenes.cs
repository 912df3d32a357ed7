using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vellatix
{
	/// <summary>
	/// Loads the app's scenes. A load runs preHide, raises SceneHide, loads the engine scene, runs
	/// preShow, raises SceneShow, runs preReady, and then the state is Ready again.
	/// </summary>
	public class Scenes : MonoBehaviour
	{
		public static event Action SceneHide;
		public static event Action SceneShow;

		private static Scenes _instance;

		public static Scenes instance
		{
			get { return _instance; }
		}

		public SceneState state { get; private set; }
		public SceneInfo currentScene { get; private set; }
		public SceneInfo prevScene { get; private set; }

		public bool sceneLoading
		{
			get { return state != SceneState.Ready; }
		}

		private void Awake()
		{
			state = SceneState.Ready;
			MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
		}

		public Coroutine LoadScene(SceneInfo sceneInfo, IEnumerator preHide = null, IEnumerator preShow = null, IEnumerator preReady = null)
		{
			if (sceneInfo == null)
			{
				Debug.LogError("No scene to load");
				return null;
			}
			return StartCoroutine(C_LoadScene(sceneInfo, preHide, preShow, preReady));
		}

		/// <summary>
		/// Goes back to the scene shown before the current one.
		/// </summary>
		public Coroutine LoadPrevScene(IEnumerator preHide = null, IEnumerator preShow = null, IEnumerator preReady = null)
		{
			return LoadScene(prevScene, preHide, preShow, preReady);
		}

		private IEnumerator C_LoadScene(SceneInfo sceneInfo, IEnumerator preHide, IEnumerator preShow, IEnumerator preReady)
		{
			state = SceneState.PreLoading;
			if (preHide != null)
			{
				yield return StartCoroutine(preHide);
			}
			CommonUtils.SafeInvoke(SceneHide);

			state = SceneState.Loading;
			// Loading the shown scene again (a ride restarted) keeps the scene before it to go back to.
			if (currentScene != sceneInfo)
			{
				prevScene = currentScene;
			}
			currentScene = sceneInfo;
			yield return SceneManager.LoadSceneAsync(sceneInfo.GetSceneName());

			state = SceneState.PostLoading;
			if (preShow != null)
			{
				yield return StartCoroutine(preShow);
			}
			Debug.Log("Scene shown: " + sceneInfo.name);
			CommonUtils.SafeInvoke(SceneShow);
			if (preReady != null)
			{
				yield return StartCoroutine(preReady);
			}
			state = SceneState.Ready;
		}
	}
}
