/*
 * Helper text is the DB format string filled with the current ride's scene title, or null unless
 * that ride is a BaseRideNetwork.
 */
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowHelperPack : AppActionShowHelperBase
	{
		public override string text
		{
			get
			{
				var networkRide = Ride.instance as BaseRideNetwork;

				return networkRide == null ? null : string.Format(DBText.GetText(info, textKey), DBUtils.GetTitle(networkRide.levelEntry.sceneInfo));
			}
		}
	}
}
