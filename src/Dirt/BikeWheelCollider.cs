/*
 * Drives a Unity WheelCollider from bike stats and input and moves a visual object to match it.
 * CalculateStats writes speed and power straight into the inherited wheel fields, which leaves
 * ReleaseStats with nothing to do. DynamicUpdate sets the inherited inputs, passes the inherited
 * currentMotor and currentBrake to the collider and copies the collider's pose to visualRoot.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Controlls wheel forces with current stats.
    /// </summary>
    public class BikeWheelCollider : BikePhysicalWheel, IBikeDynamicStat, IBikeDynamicComponent
    {
        #region Unity editor
        public Transform visualRoot;

        [Header("Attrbute references")]
        public StatInfo speedAttribute;
        public StatInfo powerAttribute;
        #endregion

        #region Vars
        private WheelCollider _wheel;
        #endregion

        #region Unity cycle
        protected override void Init()
        {
            // _wheel stays null until Init has run.
            _wheel = GetComponent<WheelCollider>();
        }
        #endregion

        #region Quests
        public void CalculateStats(BikeData bikeData)
        {
            maxSpeed = speedAttribute.GetStatValue(bikeData);
            motorForce = powerAttribute.GetStatValue(bikeData);
        }

        public void ReleaseStats()
        {
        }

        public void DynamicUpdate(BikeDynamicInput input)
        {
            motorInput = input.torque;
            brakeInput = input.brakes;

            _wheel.motorTorque = currentMotor;
            _wheel.brakeTorque = currentBrake;

            Vector3 p;
            Quaternion r;
            // GetWorldPose gives the wheel's world position and rotation, including suspension
            // travel and spin, which visualRoot then copies.
            _wheel.GetWorldPose(out p, out r);
            visualRoot.position = p;
            visualRoot.rotation = r;
        }
        #endregion
    }
}
