/*
 * Coroutine action that waits for the end of the frame, then finds the tutorial highlight module
 * and the tutorial elements registered under key. It hands the module either all the elements or
 * only the first. When waitWhileActive is set, it keeps running until the module has no active
 * element. A missing module or a key with no elements logs a warning and ends the action.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionActivateTutorialElement : AppActionCoroutine
	{
		public string key;

		public bool waitWhileActive;

		public bool setMany;

		protected override IEnumerator C_Action()
		{
			yield return new WaitForEndOfFrame();

			var module = Vellatix.Dirt.Views.GUIViewTutorialActiveElement.instance;
			var elements = Vellatix.Dirt.Views.GUIViewTutorialElement.FindElements(key).ToArray();

			if (module == null)
			{
				this.LogWarning("No GUIViewTutorialActiveElement instance");
				yield break;
			}

			if (!elements.Any())
			{
				this.LogWarningFormat("No tutorial elements with key: \"{0}\"", key);
				yield break;
			}

			if (setMany)
			{
				module.SetActiveElements(elements);
			}
			else
			{
				module.SetActiveElement(elements.First());
			}

			if (waitWhileActive)
			{
				while (module.hasActiveElement)
				{
					yield return 0;
				}
			}
		}
	}
}
