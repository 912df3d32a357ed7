/*
 * Stores a counter's value as each ride is about to start. When run, it starts the target action
 * only if the counter has risen since then, and waits while that action is executing.
 */
using System.Collections;
using Vellatix;

namespace Vellatix.Dirt.Actions
{
	public class RideActionCheckLevel : AppActionCoroutine
	{
		public AppAction targetAction;

		public GameCounterInfo counterInfo;

		private int _currentLevel; 

		private void OnEnable()
		{
			Ride.ridePreStart += OnRideStart;
		}

		private void OnDisable()
		{
			Ride.ridePreStart -= OnRideStart;
		}

		private void OnRideStart()
		{
			_currentLevel = GameCountersUtils.GetCount(counterInfo);
		}

		protected override IEnumerator C_Action()
		{
			if (GameCountersUtils.GetCount(counterInfo) > _currentLevel)
			{
				targetAction.StartAction();

				while (targetAction.executed)
				{
					yield return 0;
				}
			}
		}
	}
}
