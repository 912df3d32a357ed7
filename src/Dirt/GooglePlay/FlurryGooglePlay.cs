/*
 * Starts a Flurry analytics session when the component starts.
 */
using UnityEngine;
using Prime31;

namespace Vellatix.Dirt.GooglePlay
{
	public class FlurryGooglePlay : MonoBehaviour
	{
		void Start ()
		{
			Prime31.FlurryAnalytics.startSession ("YOUR_FLURRY_API_KEY", false);
		}
	}
}
