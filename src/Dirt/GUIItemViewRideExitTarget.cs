/*
 * Shows a ride exit target's lock info and default flag; Exit leaves the current ride through this
 * target.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewRideExitTarget : GUIDBItemView
	{
		public RideExitTargetInfo info
		{
			get
			{
				return GetItem<RideExitTargetInfo>();
			}
		}

		public ILockable lockableInfo
		{
			get
			{
				return (ILockable)info.lockableInfo;
			}
		}

		public bool isDefault
		{
			get
			{
				return info.isDefault;
			}
		}

		public void Exit()
		{
			Ride.instance.Exit(info);
		}
	}
}
