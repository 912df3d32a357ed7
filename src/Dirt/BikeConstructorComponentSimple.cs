/*
 * Base for setup components bound to one named point. The dictionary Init looks up targetName and
 * passes the found transform to the subclass overload. When the name is missing it stops there and
 * logs an error, unless ignoreError is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
    public abstract class BikeConstructorComponentSimple : BikeConstructorComponent
    {
        public string targetName;
        public bool ignoreError;
        
        protected abstract void Init(Transform root, Transform target);
        
        public override void Init(Transform root, Dictionary<string, Transform> points)
        {
            Transform target = points.GetValue(targetName);
            if (target == null) {
                if (!ignoreError) {
                    LogNoPointError(targetName);
                }
                return;
            }
            Init(root, target);
        }

        /// <summary>
        /// Hides the base method with the same message.
        /// </summary>
        protected new void LogNoPointError(string pointName)
        {
            Debug.LogErrorFormat("Bike setup doesnt have point with name \"{0}\"", pointName);
        }
    }
}
