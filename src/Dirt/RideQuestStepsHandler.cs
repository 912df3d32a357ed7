/*
 * Counters that measure quest progress during a ride and report it as whole steps through
 * GetSteps. Bike-based handlers wait for the race countdown to end, then follow the local player's
 * bike one life at a time. OnBikeCreated resets per-bike state when a new bike appears, and
 * UpdateBike runs each frame until death or finish. Distance and time handlers add up only while
 * wheel contact matches their mode; the flip handler counts rotations done in the air, and the
 * nitro handler counts local nitro uses from a static event.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
    public abstract class RideQuestStepsHandler : MonoBehaviour
    {
        public string resultKey;
        public abstract int GetSteps();
    }

    public abstract class RideQuestStepsHandlerBike : RideQuestStepsHandler
    {
        public enum WheelsMode
        {
            None,
            AnyWheel,
            RearWheel,
            FrontWheel,
            Air,
        }

        void Start()
        {
            StartCoroutine(C_Update());
        }

        private IEnumerator C_Update()
        {
            var ride = Ride.instance;
            while(!ride.isRideStarted || ride.timeBeforeStart > 0f)
            {
                yield return 0;
            }
            var player = ride.localPlayer;
            var stateData = player.stateData;
            // The outer loop repeats once per life, so the bike component is fetched again after
            // each respawn.
            while(!stateData.finished)
            {
                while(stateData.dead)
                {
                    yield return 0;
                }

                // Requires the unit to have a bike once the player is no longer dead.
                var bike = player.unit.bike.GetComponent<IBikeDynamic>();
                OnBikeCreated(bike);
                while(!stateData.dead && !stateData.finished)
                {
                    UpdateBike(bike);
                    yield return 0;
                }
            }
        }

        protected virtual void OnBikeCreated(IBikeDynamic bike)
        {
        }

        protected virtual void UpdateBike(IBikeDynamic bike)
        {
        }

        /// <summary>
        /// Wheel-contact filter; e.g. RearWheel means only the rear wheel is down. None, or any
        /// value not listed, returns false.
        /// </summary>
        public static bool CanUseState(IBikeDynamic bike, WheelsMode mode)
        {
            var frontWheel = bike.frontWheel.isGrounded;
            var rearWheel = bike.rearWheel.isGrounded;
            switch(mode)
            {
                case WheelsMode.AnyWheel:
                    return frontWheel || rearWheel;
                case WheelsMode.RearWheel:
                    return !frontWheel && rearWheel;
                case WheelsMode.FrontWheel:
                    return frontWheel && !rearWheel;
                case WheelsMode.Air:
                    return !frontWheel && !rearWheel;
            }
            return false;
        }
    }

    public class RideQuestStepsHandlerBikeDistance : RideQuestStepsHandlerBike
    {
        public WheelsMode mode;

        private float _position;
        private float _totalDistance;

        public override int GetSteps()
        {
            // Floored, so 12.9 units of distance report 12 steps.
            return Mathf.FloorToInt(_totalDistance);
        }

        protected override void OnBikeCreated(IBikeDynamic bike)
        {
            // Starting from the new bike's position keeps the jump to a respawn point out of the
            // total.
            ResetState(bike);
        }

        protected override void UpdateBike(IBikeDynamic bike)
        {
            // Only positive steps along world Z are added; backward motion is ignored but still
            // moves the reference position.
            var currentPos = bike.transform.position.z;
            var deltaPos = currentPos - _position;
            if(deltaPos > 0f && RideQuestStepsHandlerBike.CanUseState(bike, mode))
            {
                _totalDistance += deltaPos;
            }
            _position = currentPos;
        }

        private void ResetState(IBikeDynamic bike)
        {
            _position = bike.transform.position.z;
        }
    }

    public class RideQuestStepsHandlerBikeTime : RideQuestStepsHandlerBike
    {
        public WheelsMode mode;

        private double _currentTimer;
        private float _totalTime;

        public override int GetSteps()
        {
            return Mathf.FloorToInt(_totalTime);
        }

        protected override void OnBikeCreated(IBikeDynamic bike)
        {
            ResetState();
        }

        protected override void UpdateBike(IBikeDynamic bike)
        {
            // Only a positive delta of the ride timer since the last frame is added, cast from
            // double to float.
            var currentTimer = Ride.instance.timer;
            float deltaTime = (float)(currentTimer - _currentTimer);
            if(deltaTime > 0f && RideQuestStepsHandlerBike.CanUseState(bike, mode))
            {
                _totalTime += deltaTime;
            }
            _currentTimer = currentTimer;
        }

        private void ResetState()
        {
            // Starting from the current timer keeps time spent dead out of the total.
            _currentTimer = Ride.instance.timer;
        }
    }

    public class RideQuestStepsHandlerFlip : RideQuestStepsHandlerBike
    {
        public bool frontFlip;
        public bool backFlip;
        /// <summary>
        /// Degrees of summed rotation that count as one flip; the default of 300 counts a rotation
        /// short of a full 360.
        /// </summary>
        public float flipAngle = 300f;

        private float _sumAngle;
        private Vector3 _prevDirection;
        private int _flips;

        public override int GetSteps()
        {
            return _flips;
        }

        protected override void OnBikeCreated(IBikeDynamic bike)
        {
            ResetState();
        }

        protected override void UpdateBike(IBikeDynamic bike)
        {
            var direction = bike.transform.forward;
            var angle = MathUtils.Angle(direction, _prevDirection, bike.transform.right);
            _sumAngle += angle;

            // e.g. with flipAngle 300, a sum of -310 gives floor(1.03) = 1, a front flip, while
            // -290 gives 0.
            var isFlip = Mathf.FloorToInt(Mathf.Abs(_sumAngle / flipAngle)) > 0;
            var backSide = _sumAngle > 0f;
            var frontSide = !backSide;
            if(isFlip)
            {
                if(backSide && backFlip)
                {
                    _flips++;
                }
                else if(frontSide && frontFlip)
                {
                    _flips++;
                }
            }
            // Touching down with either wheel throws away a partial rotation, so a flip must be
            // completed within one spell in the air.
            var isHitWheels = bike.frontWheel.isGrounded || bike.rearWheel.isGrounded;
            if(isFlip || isHitWheels)
            {
                ResetState();
            }
            else
            {
                _prevDirection = direction;
            }
        }

        private void ResetState()
        {
            _sumAngle = 0f;
            // After a reset, the next frame's angle is measured from world forward, not from the
            // bike's heading.
            _prevDirection = Vector3.forward;
        }

        private Vector3 GetDirection(IBikeDynamic bike)
        {
            return bike.transform.forward;
        }
    }

    public class RideQuestStepsHandlerUseNitro : RideQuestStepsHandler
    {
        private int _counter;

        public override int GetSteps()
        {
            return _counter;
        }

        void OnEnable()
        {
            BikeDynamicNitro.nitroUsed += OnNitroUsed;
        }

        void OnDisable()
        {
            BikeDynamicNitro.nitroUsed -= OnNitroUsed;
        }

        private void OnNitroUsed(BikeDynamicNitro nitro)
        {
            var unit = nitro.GetComponentInParent<RideUnit>();
            // Nitro used on other players' bikes is ignored.
            if(unit != null && unit.ridePlayer.IsLocalPlayer())
            {
                _counter++;
            }
        }
    }
}
