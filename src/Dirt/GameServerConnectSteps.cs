/*
 * Static connect-progress counter. GameServer reconnects Clear it to 0, and AddStep adds one up to
 * MaxSteps, logging an error beyond that. Every change raises changed.
 */
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameServerConnectSteps
	{
		public const int MaxSteps=12;

		public static event System.Action changed;

		public static int currentSteps
		{
			get
			{
				return _currentSteps;
			}
		}

		static int _currentSteps;

		public static void Clear()
		{
			_currentSteps=0;
			changed.SafeInvoke();
		}

		public static void AddStep()
		{
			if(_currentSteps>=MaxSteps)
			{
				Debug.LogError("Out of max step");
				return;
			}

			_currentSteps++;
			changed.SafeInvoke();
		}
	}
}
