/*
 * Runs its configured messages when a LocalContextButton inside its own hierarchy is clicked, or
 * when Lua calls Send.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class LocalContextButtonListner : MonoBehaviour
	{
		[MessageDelegateSettings(MessageDelegateFlag.NoConditions)]
		public MessageDelegate[] messages;

		void OnEnable()
		{
			// Subscribed only while enabled, so disabled listeners ignore clicks.
			LocalContextButton.onButtonClick += OnButtonClick;
		}

		void OnDisable()
		{
			LocalContextButton.onButtonClick -= OnButtonClick;
		}

		void OnButtonClick(GameObject go)
		{
			// Clicks from buttons for which IsParentOf does not hold on this transform are
			// ignored.
			if(transform.IsParentOf(go.transform))
			{
				Send();
			}
		}

		#region Lua API
		public void Send()
		{
			messages.Invoke();
		}
		#endregion
	}
}
