/*
 * Points this object's LookAt at the named target, uses the root's rotation to orient its up
 * vector, and applies it at once instead of waiting for Update.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentLookAt : BikeConstructorComponentSimple
    {
        protected override void Init(Transform root, Transform target)
        {
            AddLookAt(transform, target, root);
        }

        private void AddLookAt(Transform t, Transform point, Transform root)
        {
            var lookAt = t.gameObject.GetComponent<LookAt>(true);
            lookAt.point = point;
            lookAt.relativeTo = root;
            lookAt.ForceUpdate();
        }
    }
}
