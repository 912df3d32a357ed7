/*
 * Plays a bike's engine sound through four looping 3D AudioSources added in Start, driven by a
 * three-state machine (Idle, Forsage, Rev) that reads BikeDynamic torque and rear-wheel contact
 * every frame. State changes set target volumes, and Update eases the actual volumes toward them
 * so the sounds fade rather than cut. The local player's bike plays louder and carries twice as
 * far. A coroutine re-rolls a small random idle pitch offset every one to four seconds, and bikes
 * under a BikeMute remove this component at once.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
    public class BikeEngine : MonoBehaviour
    {
        [SerializeField]
        AudioClip _idleClip;
        [SerializeField]
        AudioClip _gearClip;
        [SerializeField]
        AudioClip _forsageClip;
        [SerializeField]
        AudioClip[] _revClips;

        AudioSource _idle;
        AudioSource _gear;
        AudioSource _forsage;
        AudioSource _rev;

        BikeDynamic _dynamic;

        public float torque = 200;

        float _rpm;
        float _randomPunch;
        float _idleVolume;
        float _gearVolume;
        float _forsageVolume;
        float _revVolume;

        /// <summary>
        /// Forsage is the throttle sound while driving on the ground, Rev plays one rev clip until
        /// it nearly ends, and Idle is the resting loop.
        /// </summary>
        enum State
        {
            Forsage,
            Rev,
            Idle,
        }

        State _state = State.Idle;
        Rigidbody _rigidbody;
        bool _isLocal;

        void Start()
        {
            BikeMute mute = GetComponentInParent<BikeMute>();
            if (mute)
            {
                // Removed before any AudioSource is added, so muted bikes get no engine audio; the
                // return is needed because the component is already gone.
                DestroyImmediate(this);
                return;
            }

            Bike bike = GetComponentInParent<Bike>();
            if (bike && Ride.instance)
            {
                _isLocal = Ride.instance.GetPlayer(bike).IsLocalPlayer();
            }
                        
            _dynamic = GetComponentInParent<BikeDynamic>();
            _rigidbody = _dynamic.GetComponent<Rigidbody>();

            _idle = this.gameObject.AddComponent<AudioSource>();
            _idle.clip = _idleClip;
            _idle.loop = true;
            _idle.Play();
            // maxDistance depends on _isLocal, which is set above this line.
            _idle.maxDistance = maxDistance;
            _idle.spatialBlend = 1;

            _gear = this.gameObject.AddComponent<AudioSource>();
            _gear.clip = _gearClip;
            _gear.loop = true;
            _gear.Play();
            _gear.maxDistance = maxDistance;
            _gear.spatialBlend = 1;

            _forsage = this.gameObject.AddComponent<AudioSource>();
            _forsage.clip = _forsageClip;
            _forsage.loop = true;
            _forsage.Play();
            _forsage.maxDistance = maxDistance;
            _forsage.spatialBlend = 1;

            _rev = this.gameObject.AddComponent<AudioSource>();
            _rev.clip = _forsageClip;
            _rev.loop = true;
            _rev.Play();
            _rev.maxDistance = maxDistance;
            _rev.spatialBlend = 1;

            // Every source starts silent, and only idle gets a nonzero target, so idle fades in.
            _idle.volume = 0;
            _idleVolume = 1.0f;
            _gear.volume = 0;
            _forsage.volume = 0;
            _rev.volume = 0;

            StartCoroutine (c_updateRandomPitch());
        }

        float max
        {
            get { return _isLocal ? 1.0f : 0.5f; }
        }

        float maxDistance
        {
            get { return _isLocal ? 2000f : 1000f; }
        }

        void Update ()
        {
            // Zeroes the volumes but leaves the targets, so the sound eases back after unmuting.
            if (Sfx.mute)
            {
                _idle.volume = 0;
                _gear.volume = 0;
                _forsage.volume = 0;
                _rev.volume = 0;
                return;
            }

            // Once BikeDynamic has been destroyed, for example by Kill, only the idle loop plays,
            // at full level.
            if (!_dynamic)
            {
                _idle.volume = max;
                _gear.volume = 0;
                _forsage.volume = 0;
                _rev.volume = 0;
                return;
            }

            if (_state == State.Idle)
            {
                // Entering Forsage needs torque above 0.9 and a grounded rear wheel, while leaving
                // it needs torque below 0.1 or no rear contact for 0.05 s; the band between the
                // two thresholds keeps small swings from flipping the state.
                if (_dynamic.torque > 0.9f
                    && _dynamic.rearWheel.isGrounded)
                {
                    _state = State.Forsage;                    
                    _forsageVolume = max;
                    // Only the Idle-to-Forsage change restarts the forsage clip; coming from Rev
                    // it resumes where it was.
                    _forsage.time = 0;
                    _idleVolume = 0;
                    _revVolume = 0;
                }
            } else if (_state == State.Rev)
            {
                if (_dynamic.torque > 0.9f
                    && _dynamic.rearWheel.isGrounded)
                {
                    _state = State.Forsage;
                    _forsageVolume = max;
                    _idleVolume = 0;
                    _revVolume = 0;
                } else if (_rev.time > _rev.clip.length - 0.1f)
                {
                    _state = State.Idle;
                    _forsageVolume = 0;
                    _idleVolume = max;
                    _revVolume = 0;
                }

            } else if (_state == State.Forsage)
            {
                if (_dynamic.torque < 0.1f
                    || Time.time - _dynamic.rearWheel.lastCollisionTime > 0.05f)
                {
                    _state = State.Rev;
                    _forsageVolume = 0f;
                    _idleVolume = 0;
                    _revVolume = max;

                    // The volume jumps straight to max and then eases toward the target of 0.7 ×
                    // max set below, for example from 1.0 down to 0.7 for the local bike.
                    _rev.volume = max;
                    _rev.clip = _revClips.RandomItem();
                    _rev.time = 0f;
                    _rev.Play ();
                }
            }

            // Pitch rises with rear-wheel rpm: 0 gives 0.6, 1000 gives 0.8, and 2000 or more is
            // capped at 1.0.
            _forsage.pitch = Mathf.Min (1.0f, 0.6f + 0.2f * (_dynamic.rearWheel.rpm / 1000));

            _idle.pitch = 0.8f + _randomPunch;            
            // The lerp factor deltaTime × 10 closes about a sixth of the gap per frame at 60 fps.
            _idle.volume = Mathf.Lerp (_idle.volume, _idleVolume, Time.deltaTime * 10.0f);
            _rev.volume = Mathf.Lerp (_rev.volume, 0.7f * _revVolume, Time.deltaTime * 10.0f);
            _forsage.volume = Mathf.Lerp (_forsage.volume, _forsageVolume, Time.deltaTime * 10.0f);
        }

        /// <summary>
        /// Loops until the component is destroyed, which stops its coroutines.
        /// </summary>
        IEnumerator c_updateRandomPitch()
        {
            while (true)
            {
                _randomPunch = Random.Range (-0.1f, 0.1f);
                yield return new WaitForSeconds (Random.Range(1.0f, 4.0f));
            }
        }

    }
}
