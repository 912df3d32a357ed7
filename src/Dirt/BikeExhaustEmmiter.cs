/*
 * Maps the base exhaust values onto a ParticleEmitter: emission runs from 10 (rpm 0) to 50 (rpm
 * 1), the maximum triples under forsage (50 to 150), and particles inherit the pipe's world
 * velocity.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeExhaustEmmiter : BikeExhaust
    {
        ParticleEmitter _emitter;

        protected override void Init ()
        {
            _emitter = GetComponent<ParticleEmitter> ();
        }

        protected override void UpdateExhaust ()
        {
            _emitter.minEmission = 10 + rpm * 40.0f;
            _emitter.maxEmission = _emitter.minEmission * (1 + 2 * forsage);
            _emitter.worldVelocity = worldVelocity;
        }
    }
}
