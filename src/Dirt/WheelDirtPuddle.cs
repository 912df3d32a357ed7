/*
 * Records the contact direction while the wheel touches the ground.
 */
using UnityEngine;
namespace Vellatix.Dirt
{
	public class WheelDirtPuddle : WheelDirt
	{
		public ParticleSystem particleSystem;
		private Vector3 _direction;
		
		protected override void UpdateDirt ()
		{
			
			if (hasContact) {
				_direction = contactDirection;
			}
			
			
		}
	}
}
