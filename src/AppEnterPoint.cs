using System.Collections;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The app's start: runs the PlatformEnterPoint steps under it one after another, then loads the
	/// first scene. initProgress is the share of steps done (1 when all are).
	/// </summary>
	public class AppEnterPoint : MonoBehaviour
	{
		/// <summary>
		/// Loaded once every step is done; none when empty.
		/// </summary>
		public SceneInfo startScene;

		private static int _doneSteps;
		private static int _steps = -1;

		public static float initProgress
		{
			get
			{
				if (_steps < 0)
				{
					return 0f;
				}
				return _steps == 0 ? 1f : (float) _doneSteps / _steps;
			}
		}

		private void Start()
		{
			StartCoroutine(C_Run());
		}

		private IEnumerator C_Run()
		{
			var steps = GetComponentsInChildren<PlatformEnterPoint>();
			_doneSteps = 0;
			_steps = steps.Length;
			foreach (var step in steps)
			{
				step.Init();
				while (!step.done)
				{
					yield return null;
				}
				_doneSteps++;
			}

			if (startScene != null)
			{
				yield return Scenes.instance.LoadScene(startScene);
			}
		}
	}
}
