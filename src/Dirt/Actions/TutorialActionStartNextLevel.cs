/*
 * Coroutine action that asks matchmaking to start a ride for the current tutorial level and, with
 * waitForStart, yields until the start callback reports success. If no tutorial level remains,
 * _wait is cleared and nothing starts.
 */
using System.Collections;

namespace Vellatix.Dirt.Actions
{
	public class TutorialActionStartNextLevel : AppActionCoroutine
	{
		public bool waitForStart;
		public bool repeatOnFail;

		private bool _wait;

		protected override IEnumerator C_Action()
		{
			StartNext();
			if (waitForStart)
			{
				while (_wait)
				{
					yield return 0;
				}
			}
		}

		private void StartNext()
		{
			var matchmaking = AppModules.GetInstance<ServerMatchmaking>();
			var tutorial = AppModules.GetInstance<Tutorial>();
			var currentLevel = tutorial.currentTutorialLevel;
			if (currentLevel == null)
			{
				_wait = false;
				return;
			}

			_wait = true;
			var entry = PlayableInfoUtils.GetEntry(currentLevel);
			matchmaking.StartRide(entry, true, OnStart);
		}

		private void OnStart(bool started)
		{
			if (started)
			{
				_wait = false;
			}
			else if (repeatOnFail)
			{
				DebuggableUtils.Log(this, "Start again");
				StartNext();
			}
		}
	}
}
