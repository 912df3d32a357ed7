/*
 * Turns a suspension stat into a spring strength on this object's ConfigurableJoint.
 * CalculateStats reads the stat value from the bike data, and ReleaseStats writes it to the joint.
 * Both are needed, in that order, and only after Awake has fetched the joint.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Controlls suspension with current stats.
    /// </summary>
    [RequireComponent(typeof(ConfigurableJoint))]
    public class BikeDynamicSuspension : MonoBehaviour, IBikeDynamicStat
    {
        public enum SuspensionType
        {
            Rear,
            Front,
        }

        #region Unity editor
        public SuspensionType suspensionType;

        [Header("Attrbute references")]
        public StatInfo suspensionAttribute;

        [Header("Current attributes")]
        public float suspensionValue;
        #endregion

        #region Vars
        private ConfigurableJoint _joint;
        #endregion

        #region Unity cycle
        void Awake()
        {
            _joint = GetComponent<ConfigurableJoint>();
        }
        #endregion

        #region Quests
        public void CalculateStats(BikeData bikeData)
        {
            suspensionValue = suspensionAttribute.GetStatValue(bikeData);
        }

        public void ReleaseStats()
        {
            switch(suspensionType)
            {
                case SuspensionType.Front:
                {
                    // Front suspension sets the spring of the linear Y drive to three quarters of
                    // the value, so 400 gives 300; the drive is a struct copy and must be assigned
                    // back to take effect.
                    var drive = _joint.yDrive;
                    drive.positionSpring = suspensionValue * 0.75f;
                    _joint.yDrive = drive;
                    break;
                }
                case SuspensionType.Rear:
                {
                    // Rear suspension sets the spring of the angular X drive to half the value, so
                    // 400 gives 200.
                    var drive = _joint.angularXDrive;
                    drive.positionSpring = suspensionValue * 0.5f;
                    _joint.angularXDrive = drive;
                    break;
                }
            }
        }
        #endregion
    }
}
