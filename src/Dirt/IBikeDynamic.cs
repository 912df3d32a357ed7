/*
 * Declares contracts for a bike's driving model and its wheels: the model takes input and
 * bike-data stats, can force braking, and exposes each wheel's grounding, transform and rpm.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

	public interface IBikeDynamic
    {
        BikeDynamicInput lastInput { get; }
        IBikeWheel frontWheel { get; }
        IBikeWheel rearWheel { get; }
        Transform transform { get; }
        void CalculateStats(BikeData bikeData);
        void UpdateInput(BikeDynamicInput input);
        void ForceBrake(float force);
    }

    public interface IBikeWheel
    {
        bool isGrounded { get; }
        Transform transform { get; }
        GameObject gameObject { get; }
        float rpm { get; }
    }
}
