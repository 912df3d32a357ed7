/*
 * Pauses or resumes the whole game by setting the global Time.timeScale to 0 or 1.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt
{
	public class RideActionPause : AppAction
	{
		public bool pause;

		protected override void OnStartAction()
		{
			Time.timeScale = pause ? 0.0f : 1.0f;
		}
	}
}
