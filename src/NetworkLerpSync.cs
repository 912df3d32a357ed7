/*
 * Smooths a networked object's transform and rigidbody toward the last state its owner sent over
 * Photon. The owner writes time, position, rotation, velocity, angular velocity and an
 * acceleration value in OnPhotonSerializeView; other clients read them in the same order into
 * _lastState. FixedUpdate runs Lerping only on copies that this client does not own, blending
 * toward _lastState by factors that grow with the measured lag. With freeX set, x is left to local
 * movement and only y and z follow the network.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkLerpSync : Photon.MonoBehaviour
{
    #region Public Members

    /// <summary>
    /// When true, Lerping keeps the local x position and follows only y and z.
    /// </summary>
    public bool freeX = true;
    public float lerpRotSmooth = 2.0f;
    public float lerpPosSmooth = 2.0f;
    public float lerpVelocitySmooth = 3.0f;

    #endregion

    #region Private Members

    /// <summary>
    /// Velocity divided by the step, not a change in velocity: velocity (0,0,5) with a 0.02 s step
    /// gives (0,0,250).
    /// </summary>
    Vector3 _acceleration = Vector3.zero;

    private State _lastState;
    private Rigidbody _rigidbody;
    private Transform _transform;
    private PhotonView _photonView;

    private float _secToGUI;

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
        _photonView = photonView;
    }

    private void Start()
    {
        // These are global Photon settings, so they apply to every view, not only to this one.
        PhotonNetwork.sendRate = 10;
        PhotonNetwork.sendRateOnSerialize = 10;

        // Seeding with the current pose keeps the object in place until the first update arrives.
        _lastState.position = _transform.position;
        _lastState.rotation = _transform.rotation;
        if (_rigidbody != null)
        {
            _lastState.velocity = _rigidbody.velocity;
            _lastState.angularVelocity = _rigidbody.angularVelocity;
        }
        else
        {
            _lastState.velocity = Vector3.zero;
            _lastState.angularVelocity = Vector3.zero;
        }
    }

    private void FixedUpdate()
    {
        if (_rigidbody != null)
        {
            _acceleration = _rigidbody.velocity / Time.fixedDeltaTime;
        }
        else
        {
            _acceleration = Vector3.zero;
        }

        // Only copies owned by another client are interpolated; the owner moves its object itself.
        if (PhotonNetwork.connected && _photonView != null && !_photonView.isMine)
        {
            Lerping();
        }
    }

    #endregion

    #region Serialize Methods

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Write
        if (stream.isWriting)
        {
            if (_rigidbody != null)
            {
                // The write order must match the reads below, and both branches write six values,
                // so the reader works whether or not the sender has a rigidbody.
                stream.SendNext(PhotonNetwork.time);
                stream.SendNext(_rigidbody.position);
                stream.SendNext(_rigidbody.rotation);
                stream.SendNext(_rigidbody.velocity);
                stream.SendNext(_rigidbody.angularVelocity);
                stream.SendNext(_acceleration);
            }
            else
            {
                stream.SendNext(PhotonNetwork.time);
                stream.SendNext(_transform.position);
                stream.SendNext(_transform.rotation);
                stream.SendNext(Vector3.zero);
                stream.SendNext(Vector3.zero);
                stream.SendNext(Vector3.zero);
            }
        }
        // Read
        else if (stream.isReading)
        {
            _lastState.timestamp = (double) stream.ReceiveNext();
            _lastState.position = (Vector3) stream.ReceiveNext();
            _lastState.rotation = (Quaternion) stream.ReceiveNext();
            _lastState.velocity = (Vector3) stream.ReceiveNext();
            _lastState.angularVelocity = (Vector3) stream.ReceiveNext();
            _lastState.acceleration = (Vector3) stream.ReceiveNext();
        }
    }


    public void Lerping()
    {
        // Seconds since the owner sent the state: a local time of 100.30 and a timestamp of 100.20
        // give a lag of 0.1.
        float lag = (float) (PhotonNetwork.time - _lastState.timestamp);
        // Ten physics steps: with a 0.02 s step this is 0.2.
        float deltaTimeFixed = Time.fixedDeltaTime * 10;
        _secToGUI = lag;

        float extrapolateLength = 0;
        double extrapolateTime = PhotonNetwork.time - lag;


        if (lag > Time.fixedDeltaTime / 100)
        {
            extrapolateLength = (float) ((extrapolateTime - _lastState.timestamp) / lag);
        }

        if (_lastState.timestamp > extrapolateTime)
        {
            if (!freeX)
                _transform.localPosition = Vector3.Lerp(_transform.position, _lastState.position,
                    extrapolateLength);
            else
                _transform.localPosition = Vector3.Lerp(_transform.position,
                    new Vector3(_transform.position.x, _lastState.position.y, _lastState.position.z),
                    extrapolateLength);

            base.transform.localRotation = Quaternion.Slerp(base.transform.rotation, _lastState.rotation,
                extrapolateLength * lerpRotSmooth);
        }
        else
        {
            // With freeX off, the factor is 0.2 times 2 = 0.4, so each step covers 40% of the gap;
            // with freeX on, it is also multiplied by lag, so 0.4 times 0.1 = 0.04. Vector3.Lerp
            // clamps the factor to 0–1.
            if (!freeX)
                _transform.position = Vector3.Lerp(_transform.position, _lastState.position,
                    deltaTimeFixed * lerpPosSmooth);
            else
                _transform.position = Vector3.Lerp(_transform.position,
                    new Vector3(_transform.position.x, _lastState.position.y, _lastState.position.z),
                    deltaTimeFixed * lerpPosSmooth * lag);

            // The rotation factor also scales with lag, so a larger lag turns the object faster
            // toward the received rotation.
            _transform.rotation = Quaternion.Slerp(_transform.rotation, _lastState.rotation,
                deltaTimeFixed * lerpRotSmooth * lag);
        }

        if (_rigidbody != null)
        {
            // Only bodies with a rigidbody get their velocities blended, again by a factor that
            // scales with lag; Vector3.Slerp blends the angular velocity in both direction and
            // magnitude.
            _rigidbody.velocity = Vector3.Lerp(_rigidbody.velocity, _lastState.velocity,
                deltaTimeFixed * lerpVelocitySmooth * lag);
            _rigidbody.angularVelocity = Vector3.Slerp(_rigidbody.angularVelocity, _lastState.angularVelocity,
                deltaTimeFixed * lerpVelocitySmooth * lag);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// One received update; timestamp is the sender's PhotonNetwork.time when it wrote the state.
    /// </summary>
    internal struct State
    {
        internal double timestamp;

        internal Vector3 position;
        internal Quaternion rotation;
        internal Vector3 velocity;
        internal Vector3 angularVelocity;

        internal Vector3 acceleration;
    }

    #endregion
}
