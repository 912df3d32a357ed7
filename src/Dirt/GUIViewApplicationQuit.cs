/*
 * Quits the application when Quit is called.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewApplicationQuit : GUIView
	{
		public void Quit()
		{
			Application.Quit();
		}
	}
}
