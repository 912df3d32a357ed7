/*
 * Shows a smile's key bindings. Use plays the smile through the local player's RideUnitSmiles, and
 * it only logs a warning when there is no ride or no unit.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRideSmileInfo : GUIDBItemView
	{
		public SmileInfo info
		{
			get
			{
				return GetItem<SmileInfo>();
			}
		}

		public KeyCode keyCode
		{
			get
			{
				return info.keyCode;
			}
		}

		public KeyboardInputKeyInfo keyboardKey
		{
			get
			{
				return info.keyboardKey;
			}
		}

		public void Use()
		{
			Ride ride = Ride.instance;
			if (ride == null)
			{
				Debug.LogWarning("No ride");
				return;
			}
			RideUnit unit = ride.localPlayer.unit;
			if (unit == null)
			{
				Debug.LogWarning("No local player unit");
				return;
			}
			RideUnitSmiles smiles = unit.GetComponent<RideUnitSmiles>();
			smiles.UseSmile(info);
		}
	}
}
