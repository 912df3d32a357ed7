/*
 * Drives a legacy ParticleEmitter from the wheel's contact data, scaled by the dirt enable
 * percentage.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class WheelDirtEmmiter : WheelDirt
	{
		private ParticleEmitter _emitter;
		
		public float worldVelocityEnergy = 0.5f;
		public float maxEmissionEnergy = 40;
		public float minEmissionEnergy = 25;
		
		protected override void Init ()
		{
			_emitter = GetComponent<ParticleEmitter> ();
		}
		
		protected override void UpdateDirt ()
		{
			// Emission stays on while the effect is fading out.
			_emitter.emit = dirtEnablePercent > 0;
			
			// Example: a contact power of 2 at 50% gives energy 1, so 25 to 40 emission and a
			// world velocity of contactDirection times 0.5.
			float energy = this.contactPower * dirtEnablePercent;
			_emitter.worldVelocity = contactDirection * energy * worldVelocityEnergy;
			_emitter.maxEmission = energy * maxEmissionEnergy;
			_emitter.minEmission = energy * minEmissionEnergy;
		}
	}
}
