/*
 * Drives a motorbike rigidbody from throttle, brake, tilt and jump commands. Throttle and brake
 * are clamped to 0..1, scaled by power or brake strength, and split between the two wheel
 * components by per-wheel shares. Tilt is stored and applied as torque every physics step, and a
 * jump coroutine first pushes the rider down, then kicks rider and bike upward. Arrow keys and
 * space feed the same commands for a while after a key press, and a GUI label shows the current
 * speed.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.MotoPhysics
{
    [RequireComponent(typeof(Rigidbody))]
    public class MotoDynamicsCustom : MonoBehaviour {

        /// <summary>
        /// Share of engine power sent to the rear wheel; with the front share at its default of 0,
        /// a rear share of 1 makes the bike rear-drive only.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        float _rearWheelDrive = 1;

        [SerializeField]
        float _motoPower = 555;

        [SerializeField]
        float _motoBrake = 88;

        [SerializeField]
        Rigidbody _riderBody;

        [SerializeField]
        [Range(0, 1)]
        float _rearWheelBrake = 1;

        [SerializeField]
        [Range(0, 1)]
        float _frontWheelBrake = 1;

        /// <summary>
        /// Torque per unit of tilt, so with this default a full tilt of 1 applies 170 each physics
        /// step.
        /// </summary>
        [SerializeField]
        float _motoTilt = 170;

        /// <summary>
        /// Upward impulse given to the bike at the end of a jump; the rider receives half of it.
        /// </summary>
        [SerializeField]
        float _motoJump = 7;

        /// <summary>
        /// Drag and slide are pushed to both wheels once in Awake, and nothing here changes them
        /// later.
        /// </summary>
        [SerializeField]
        float _dragInitial = 5;

        [SerializeField]
        MotoWheelCustom _rearWheel;

        [SerializeField]
        MotoWheelCustom _frontWheel;

        [SerializeField]
        [Range(0, 1)]
        float _frontWheelDrive;

        [SerializeField]
        Transform _centerOfMass;

        [SerializeField]
        [Range(0, 1)]
        float _slideInitial;

        Rigidbody _rigidbody;

        float _tilt;
        bool _isJumping;

        /// <summary>
        /// True for three seconds after a non-mouse key press; while true, Update overwrites the
        /// commands from the keyboard every frame.
        /// </summary>
        bool _debugKeyboardInput = false;
        float _debugInputTime;

        // Use this for initialization
        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
            // Unity expects centerOfMass in local space, so the marker's world position is
            // converted.
            _rigidbody.centerOfMass = transform.InverseTransformPoint( _centerOfMass.position);

            _rearWheel.UpdateDrag(_dragInitial);
            _frontWheel.UpdateDrag(_dragInitial);

            _rearWheel.UpdateSlide(_slideInitial);
            _frontWheel.UpdateSlide(_slideInitial);

        }

        void FixedUpdate()
        {
            // Tilt in -1..1 times _motoTilt gives torque about world X; because it is added every
            // step, holding tilt keeps rotating the bike.
            _rigidbody.AddTorque(new Vector3(_tilt * _motoTilt, 0));
        }

        System.Collections.IEnumerator C_Jump()
        {
            // Guards against overlapping coroutines; Jump checks the same flag before starting
            // one.
            if (_isJumping) yield break;

            _isJumping = true;

            float time = 0f;

            // For about 0.1 s of physics steps, roughly five at a 0.02 s fixed step, the rider is
            // pulled down at 60 units/s², and the loop stops early if the rider body is gone.
            while (time < .1f && _riderBody)
            {
                _riderBody.AddForce(-Vector3.up * 60, ForceMode.Acceleration);

                time += Time.fixedDeltaTime;

                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForSeconds(.01f);
            // The rider is launched first with half the impulse, and the bike follows a moment
            // later, both at the center-of-mass marker.
            if (_riderBody)
                _riderBody.AddForceAtPosition(Vector3.up * _motoJump * .5f, _centerOfMass.position, ForceMode.Impulse);
            yield return new WaitForSeconds(.01f);
            _rigidbody.AddForceAtPosition(Vector3.up * _motoJump, _centerOfMass.position, ForceMode.Impulse);

            // Keeps _isJumping set for another second, so Jump calls during that time start
            // nothing.
            yield return new WaitForSeconds(1f);

            _isJumping = false;
        }

        public void UpdateThrottle(float throttle)
        {
            // Example: throttle 0.5 with power 555 and rear share 1 gives the rear wheel 277.5,
            // while a front share of 0 gives the front wheel nothing.
            _rearWheel.UpdatePower(Mathf.Clamp01(throttle) * _motoPower * _rearWheelDrive);
            _frontWheel.UpdatePower(Mathf.Clamp01(throttle) * _motoPower * _frontWheelDrive);
        }
        
        public void UpdateBrake(float brake)
        {
            // Same split as throttle; with both brake shares at 1, full brake gives each wheel 88.
            _rearWheel.UpdateBrake(Mathf.Clamp01(brake) * _motoBrake * _rearWheelBrake);
            _frontWheel.UpdateBrake(Mathf.Clamp01(brake) * _motoBrake * _frontWheelBrake);
        }


        public void UpdateTilt(float tilt)
        {
            // Clamping lets callers pass a sum of left and right inputs, which stays within -1..1.
            _tilt = Mathf.Clamp(tilt, -1, 1);
        }
            
        public void Jump()
        {
            if (_isJumping == false) StartCoroutine(C_Jump());
        }

        void Update()
        {
            // Any key press other than the first four mouse buttons starts or refreshes the
            // keyboard window.
            if (Input.anyKeyDown
                && Input.GetKeyDown(KeyCode.Mouse0) == false
                && Input.GetKeyDown(KeyCode.Mouse1) == false
                && Input.GetKeyDown(KeyCode.Mouse2) == false
                && Input.GetKeyDown(KeyCode.Mouse3) == false)
            {
                _debugKeyboardInput = true;
                _debugInputTime = Time.time;
            }
            else if (Time.time - _debugInputTime > 3f)
            {
                _debugKeyboardInput = false;
            }

            if (!_debugKeyboardInput)
                return;

            UpdateThrottle(Input.GetKey(KeyCode.UpArrow) ? 1f : 0f);
            UpdateBrake(Input.GetKey(KeyCode.DownArrow) ? 1f : 0f);
            // Holding both arrows cancels out: -1 + 1 = 0.
            UpdateTilt((Input.GetKey(KeyCode.LeftArrow) ? -1 : 0) + (Input.GetKey(KeyCode.RightArrow) ? 1 : 0));
            if (Input.GetKey(KeyCode.Space)) Jump();


        }

        protected void OnGUI()
        {
            GUIStyle style = new GUIStyle();
            style.fontSize = 44;
            style.fontStyle = FontStyle.Bold;
            style.normal.textColor = Color.red;
            // Shows the bike's speed as the rigidbody velocity magnitude.
            UnityEngine.GUI.Label(new Rect(10, 10, 150, 100), _rigidbody.velocity.magnitude.ToString(), style);
        }
    }
}
