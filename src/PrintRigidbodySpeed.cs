/*
 * Debug overlay that draws this object's Rigidbody velocity in large bold red text inside rect,
 * building a new style on every GUI pass.
 */
using UnityEngine;

namespace Vellatix {
	public class PrintRigidbodySpeed : MonoBehaviour {
		public Rect rect = new Rect(10, 10, 150, 100);

		private void OnGUI() {
			Rigidbody rb = GetComponent<Rigidbody>();
			GUIStyle style = new GUIStyle();
			style.fontSize = 44;
			style.fontStyle = FontStyle.Bold;
			style.normal.textColor = Color.red;
			
			UnityEngine.GUI.Label(rect, rb.velocity.ToString(), style);
		}
	}
}
