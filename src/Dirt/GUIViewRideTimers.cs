/*
 * Tracks the pre-start countdown of the current ride. It raises events when the whole-second count
 * changes and when the ride is fully started, meaning started with no time left. A coroutine
 * drives this and is launched both on show, if the ride is not yet fully started, and on each ride
 * pre-start while enabled.
 */
using System.Collections;
using System;

namespace Vellatix.Dirt
{
	public class GUIViewRideTimers : GUIView
	{
		#region Properties

		public event Action rideFullyStarted
		{
			add { OnRideFullyStartedEvent += value; }
			remove { OnRideFullyStartedEvent -= value; }
		} private event Action OnRideFullyStartedEvent;

		public event Action ridePreStartTimeChanged
		{
			add { OnRidePreStartTimeChangedEvent += value; }
			remove { OnRidePreStartTimeChangedEvent -= value; }
		} private event Action OnRidePreStartTimeChangedEvent;

		public bool rideStarted
		{
			get { return Ride.instance.isRideStarted; }
		}

		public float timeBeforeStart
		{
			get { return Ride.instance.timeBeforeStart; }
		}

		public int secondsBeforeStart
		{
			// Rounds up, so 2.3 seconds left shows 3 and 0.4 shows 1.
			get { return UnityEngine.Mathf.CeilToInt(timeBeforeStart); }
		}

		public bool fullyStarted
		{
			get { return rideStarted && timeBeforeStart <= 0; }
		}

		#endregion

		#region Overrides

		protected override void OnShow ()
		{
		    if (!fullyStarted)
            {
				OnRideStartWait();
			}
		}

		protected override void OnHide ()
		{
			
		}

		#endregion

		#region Behaviour

		private void OnEnable()
		{
			Ride.ridePreStart += OnRideStartWait;
		}

		private void OnDisable()
		{
			Ride.ridePreStart -= OnRideStartWait;
		}

		private void OnRideStartWait()
		{
			// Both entry points come here, so a pre-start after showing starts the wait again.
			this.RestartCoroutine(C_WaitPreStart);
		}

		private IEnumerator C_WaitPreStart()
		{
			// First waits frame by frame until the ride reports started.
			while (!rideStarted)
			{
				yield return 0;
			}

			OnBehaviourUpdated();

			// Starts at 0 so the first countdown value is always different from it and fires a
			// change at once. For example, 2.3 seconds left gives 3.
			var oldTime = 0;

			// Polls every frame and signals only when the rounded-up second changes, not on every
			// frame.
			while (!fullyStarted)
			{
				var nowTime = secondsBeforeStart;

				if (nowTime != oldTime)
				{
					oldTime = nowTime;
					CommonUtils.SafeInvoke(OnRidePreStartTimeChangedEvent);
					OnBehaviourUpdated();
				}

				yield return 0;
			}

			// Reached once both started and no time remains. Each launch of the coroutine fires
			// this event at most once.
			CommonUtils.SafeInvoke(OnRideFullyStartedEvent);
			OnBehaviourUpdated();
		}

		#endregion
	}
}
