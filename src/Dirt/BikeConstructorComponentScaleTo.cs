/*
 * Configures this object's ScaleTo so it stretches along direction toward the named target.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentScaleTo : BikeConstructorComponentSimple
    {
        public Vector3 direction = Vector3.forward;

        protected override void Init(Transform root, Transform target)
        {
            var scaleTo = gameObject.GetComponent<ScaleTo>(true);
            scaleTo.point = target;
            scaleTo.direction = direction;
            // Base length is the current scale along direction; e.g. localScale (1,1,2) with
            // forward gives 2.
            scaleTo.baseScale = Vector3.Scale(transform.localScale, direction).magnitude;
            scaleTo.ForceUpdate();
        }
    }
}
