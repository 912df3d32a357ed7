/*
 * Sets up bot AI for ride players whose type is in playerTypes, whenever the ride's units are
 * initialised or its players change. The AI is enabled only for local players.
 */
using System;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideBots : MonoBehaviour
	{
		public RidePlayerType[] playerTypes;
		public AbilityInfo _nitroAbilityInfo;

		[SerializeField]
		AnimationCurve _difficult;
		[SerializeField]
		float _minDifficult;
		[SerializeField]
		float _maxDifficult;

		void OnEnable()
		{
			Ride.unitsInited += UpdateBots;
			Ride.playersChanged += UpdateBots;
		}

		void OnDisable()
		{
			Ride.unitsInited -= UpdateBots;
			Ride.playersChanged -= UpdateBots;
		}

		void UpdateBots()
		{
			var ride = Ride.instance;

			var players = ride.players.Where(p => playerTypes.Contains(p.playerType));
			foreach (var player in players)
			{
				var ai = player.unit.gameObject.GetComponent<RideBotAI>(true);
				ai.enabled = player.isLocal;
				ai.SetDifficult(GetDifficultValue(ride.GetBotDifficult(player)));
			}
		}

		/// <summary>
		/// Maps the raw value into 0..1 between the min and max fields, clamped by InverseLerp, and
		/// samples the curve there. For example, min 0, max 10 and input 5 sample the curve at 0.5.
		/// </summary>
		public float GetDifficultValue(float difficult)
		{
			return _difficult.Evaluate(
					Mathf.InverseLerp(_minDifficult, _maxDifficult, difficult));
		}
	}
}
