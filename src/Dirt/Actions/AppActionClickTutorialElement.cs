/*
 * At the end of the frame, finds the tutorial elements under key and sends OnClick to the first
 * UIButton among the first element's children. When no element matches, it logs a warning and
 * stops.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionClickTutorialElement : AppActionCoroutine
	{
		public string key;

		protected override IEnumerator C_Action()
		{
			yield return new WaitForEndOfFrame();

			var elements = Vellatix.Dirt.Views.GUIViewTutorialElement.FindElements(key).ToArray();

			if (!elements.Any())
			{
				this.LogWarningFormat("No tutorial elements with key: \"{0}\"", key);
				yield break;
			}

			var button = elements.First().GetComponentInChildren<UIButton>();

			button.SendMessage("OnClick");
		}
	}
}
