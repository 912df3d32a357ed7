/*
 * Base for actions that show a helper message. Starting the action restarts a coroutine that first
 * waits for any helper already on screen. It then shows text either through GUIGame's helper or,
 * when popupInfo is set, as the argument of a forced popup, and waits for that to close. executed
 * stays true for the whole sequence.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class AppActionShowHelperBase : AppAction
	{
		[Header("Empty for default")]
		public GUIPopupInfo popupInfo;

		[Header("Empty for Title")]
		public string customTextKey;

		private bool _executed;

		public string textKey
		{
			// A null or empty customTextKey falls back to "Title".
			get { return !string.IsNullOrEmpty(customTextKey) ? customTextKey : "Title"; }
		}

		public abstract string text { get; }

		public override bool executed
		{
			get { return _executed; }
		}

		protected override void OnStartAction()
		{
			this.RestartCoroutine(C_Execute);
		}

		private IEnumerator C_Execute()
		{
			_executed = true;

			while (GUIGame.IsHelperShowed())
			{
				yield return 0;
			}

			if (popupInfo == null)
			{
				GUIGame.ShowHelper(text);

				while (GUIGame.IsHelperShowed())
				{
					yield return 0;
				}
			}
			else
			{
				GUIPopups.instance.Show(popupInfo, ShowOptions.Force, text);
				while (GUIGame.IsPopupShowed(popupInfo))
				{
					yield return 0;
				}
			}

			_executed = false;
		}
	}
}
