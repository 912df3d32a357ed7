/*
 * While enabled, answers every push delivered through GameOfWhales by reporting its campaign ID
 * back as reacted; the offer, title and message are unused.
 */
using UnityEngine;

namespace Vellatix.Dirt.GooglePlay
{
	public class GowPushHandlerGooglePlay : MonoBehaviour
	{
		void OnEnable()
		{
			GameOfWhales.Instance.OnPushDelivered += OnPushDelivered;
		}

		void OnDisable()
		{
			GameOfWhales.Instance.OnPushDelivered -= OnPushDelivered;
		}

		private void OnPushDelivered(SpecialOffer offer, string campID, string title, string message)
		{
			GameOfWhales.Instance.PushReacted(campID);
		}
	}
}
