/*
 * On Start, puts message into the label and destroys the object after showTime seconds, three by
 * default.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIMessage : MonoBehaviour
	{
		public string message;

		[SerializeField]
		private UILabel _messageLabel;

		private Vector3 _position;

		public float showTime = 3f;

		private void Start()
		{
			_messageLabel.text = message;
			Object.Destroy(base.gameObject, showTime);
		}
	}
}
