/*
 * Moves the named target onto this object's pose through AssignPRSFrom.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentPoint : BikeConstructorComponentSimple
    {
        protected override void Init(Transform root, Transform target)
        {
            target.AssignPRSFrom(transform);
        }
    }
}
