/*
 * Binds this object's PointVisualSync to the named target and enables it, so the target follows
 * this object each physics step.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentVisualSync : BikeConstructorComponentSimple
    {
        protected override void Init(Transform root, Transform target)
        {
            var visualSync = GetComponent<PointVisualSync>();
            visualSync.target = target;
            visualSync.enabled = true;
        }
    }
}
