/*
 * Sets a joint's connected anchor so it matches the joint's own anchor, expressed in the connected
 * body's local space, and turns off automatic anchor setup so Unity keeps that value.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Vellatix.Dirt
{
    public class BikeConstructorComponentJoint : BikeConstructorComponent
    {
        public string jointPointName;
        public string connectedBodyName;

        public override void Init(Transform root, Dictionary<string, Transform> points)
        {
            Transform jointPoint = points.GetValue(jointPointName);
            if (jointPoint == null) {
                LogNoPointError(jointPointName);
                return;
            }
            var joint = jointPoint.GetComponent<Joint>();
            Transform connectedBody = points.GetValue(connectedBodyName);
            if (jointPoint == null) {
                LogNoPointError(connectedBodyName);
                return;
            }
            // When no connected body name matches, this component's own transform serves as the
            // reference frame.
            if (jointPoint != null && connectedBody == null) {
                connectedBody = transform;
            }
            if (connectedBody != null && jointPoint != null) {
                // The anchor goes from joint-point local space to world space, then into the
                // connected body's local space, so both ends start at the same world point.
                Vector3 connectedAnchor = connectedBody.InverseTransformPoint(jointPoint.TransformPoint(joint.anchor));
                joint.autoConfigureConnectedAnchor = false;
                joint.connectedAnchor = connectedAnchor;
            }
        }
    }
}
