/*
 * Base class for exhaust effects. Init, called by BikeExhaustPipe, links the pipe, bike,
 * BikeDynamic and rigidbody, then each Update derives throttle values and the pipe's world
 * velocity, calls the UpdateExhaust hook for subclasses, and pushes the values to the data
 * receivers. Until Init runs, Update does nothing and sourceEnabled is false.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeExhaust : MonoBehaviour, IDataSource
    {
        BikeDynamic _dynamic;
        Bike _bike;
        Transform _pipeTransform;
        Rigidbody _rigidbody;
        BikeExhaustPipe _pipe;

        float _rpm;
        float _forsage;
        Vector3 _worldVelocity;

        readonly DataEventReceivers _receivers = new DataEventReceivers();        

        public float rpm { get { return _rpm; } }

        public float forsage { get { return _forsage; } }

        public Vector3 worldVelocity { get { return _worldVelocity; } }

        public float worldVelocityMagnitude
        {
            get { return _worldVelocity.magnitude; }
        }

        public Vector3 worldVelocityDirection
        {
            get { return _worldVelocity.normalized; }
        }

        public bool sourceEnabled { get { return _pipe != null; } }

        public DataEventReceivers receivers
        {
            get { return _receivers; }
        }

        public void Init (BikeExhaustPipe pipe) 
        {
            _pipe = pipe;
            _pipeTransform = pipe.transform;
            _bike = pipe.GetComponentInParent<Bike>();
            _dynamic = _bike.GetComponent<BikeDynamic>();
            _rigidbody = _dynamic.GetComponent<Rigidbody>();

            // The subclass hook runs after the links are set and before the first receiver update.
            Init();

            this.UpdateReceivers ();
        }

        protected virtual void Init () {}

        void Update ()
        {
            if (_pipe == null) 
                return;

            // Reset every frame, so both values are only ever 0 or 1: rpm is 1 at torque of 0.9 or
            // more, and forsage is 1 only when the rear wheel is also grounded.
            _rpm = 0f;
            _forsage = 0f;

            if (_dynamic && _dynamic.torque >= 0.9f)
            {
                _rpm = 1.0f;

                if (_dynamic.rearWheel.isGrounded)
                {
                    _forsage = 1.0f;
                }               
            }

            // Point velocity includes the body's spin, so a pipe far from the center moves faster
            // while the bike rotates.
            _worldVelocity = _rigidbody.GetPointVelocity (_pipeTransform.position);

            UpdateExhaust ();
            this.UpdateReceivers ();
        }

        protected virtual void UpdateExhaust ()
        {
        }


    }
}
