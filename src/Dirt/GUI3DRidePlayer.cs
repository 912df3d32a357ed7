/*
 * Each LateUpdate moves the follow root to the player's rider. While the unit has no rider, the
 * root stays at the last known position.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUI3DRidePlayer : GUIItemView
	{
		[SerializeField]
		private Transform _followRoot;

		private Vector3 _position;

		public IRidePlayer player
		{
			get
			{
				return GetItem<IRidePlayer>();
			}
		}

		private void LateUpdate()
		{
			if (player.unit.rider != null)
			{
				_position = player.unit.rider.transform.position;
			}
			_followRoot.position = _position;
		}
	}
}
