/*
 * Feeds motor stats and driving input to the BikeWheelGMP on this object. The stats are computed
 * in CalculateStats but reach the wheel only in ReleaseStats. DynamicUpdate copies the throttle
 * and brake input across and then has the wheel update itself.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Controlls wheel forces with current stats.
    /// </summary>
    [RequireComponent(typeof(BikeWheelGMP))]
    public class BikeDynamicWheelGMP : MonoBehaviour, IBikeDynamicStat, IBikeDynamicComponent
    {
        #region Unity editor
        [Header("Attrbute references")]
        public StatInfo speedAttribute;
        public StatInfo powerAttribute;

        [Header("Current attributes")]
        public float maxSpeed;
        public float maxPower;
        #endregion

        #region Vars
        private BikeWheelGMP _wheel;
        private Rigidbody _wheelRB;
        #endregion

        #region Unity cycle
        void Awake()
        {
            _wheel = GetComponent<BikeWheelGMP>();
            _wheelRB = _wheel.GetComponent<Rigidbody>();

        }
        #endregion

        #region Quests
        public void CalculateStats(BikeData bikeData)
        {
            maxSpeed = speedAttribute.GetStatValue(bikeData);
            maxPower = powerAttribute.GetStatValue(bikeData);
        }

        public void ReleaseStats()
        {
            // The power stat becomes the wheel's motorForce.
            _wheel.maxSpeed = maxSpeed;
            _wheel.motorForce = maxPower;
        }

        public void DynamicUpdate(BikeDynamicInput input)
        {
            _wheel.motorInput = input.torque;
            _wheel.brakeInput = input.brakes;
            // The inputs are set first so that UpdateWheel works with this step's values.
            _wheel.UpdateWheel();
        }
        #endregion
    }
}
