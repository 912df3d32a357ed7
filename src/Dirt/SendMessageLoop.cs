/*
 * Invokes the configured messages repeatedly, once every delay seconds while the component is
 * enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SendMessageLoop : MonoBehaviour
	{
		private bool					_started;
		public float					delay = 0.5f;
		
		[MessageDelegateSettings(MessageDelegateMode.FixedSender)]
		public MessageDelegate[] messages;
		
		float nextUpdateAt;
		
		void Update()
		{
			if (Time.time >= nextUpdateAt)
			{
				MessageDelegateUtils.Invoke(messages);
				nextUpdateAt = Time.time + delay;
			}
		}
		
		void OnEnable()
		{
			// Resetting to 0 makes the next Update fire the messages at once.
			nextUpdateAt = 0;
		}		
	}
}
