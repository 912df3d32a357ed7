/*
 * Turns registered input sources into bike controls for the local player once per physics step.
 * RideInput keeps a static list of IRideInputKey sources. Each spawn or respawn restarts a
 * coroutine that builds an InputController. On every step that coroutine clears the controller,
 * takes the first positive value per key, derives tilt, torque and brake, and overrides them
 * before the start and after finishing. It then passes them to BikeDynamic and fires abilities
 * whose keys are held. Death or a hidden scene stops the loop. The mode comes from a setting
 * unless a custom mode is assigned.
 */
namespace Vellatix.Dirt {
	using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class InputController {

        // State ----------------

        public class KeyState {
		
			public RideInputKeyInfo key;
            public float value;
		}

		// Props ------------------

        public InputController(IList<RideInputKeyInfo> keys) {
            // _states lets ClearState reset every key in one pass, and _keys gives lookup by key.
            _states = keys.SelectArray(k => new KeyState { key = k });

            _states.ForEach(s => _keys.AddOrSet(s.key, s));

            ClearState();
        }

        public void ClearState() {
            _states.ForEach(s => { s.value = 0; });
        }

        public KeyState GetState(RideInputKeyInfo key) {
            return _keys.GetValue(key);
        }

        public float GetValue(RideInputKeyInfo key) {
            return GetState(key).value;
        }

        public bool HasValue(RideInputKeyInfo key) {
            // Only positive values count, so zero or a negative value means the key is not
            // pressed.
            return GetValue(key) > 0;
        }

        public void SetValue(RideInputKeyInfo key, float value) {
            GetState(key).value = value;
        }

        // Fields ------------------

        Dictionary<RideInputKeyInfo, KeyState> _keys = new Dictionary<RideInputKeyInfo, KeyState>();
        KeyState[] _states;
    }

    public class RideInput : MonoBehaviour {

        // Props ---------------

        public RideInputModeInfo inputMode {
            // A custom mode overrides the setting's mode. Set it to null to fall back to the
            // setting.
            get { return _customInputMode ?? _inputMode; }
            set { _customInputMode = value; }
        }

        // Behaviour -----------

        public static void AddInputKey(IRideInputKey key) {
            // The list is static, so it is shared by every RideInput and lasts across scenes.
            _inputKeys.Add(key);
        }

        public static void RemoveInputKet(IRideInputKey key) {
            _inputKeys.Remove(key);
        }

        void Start() {

            _ride = Ride.instance;
            _player = _ride.localPlayer;

			// Covers a bike that already exists before the respawn event could be received.
			if (_player != null && _player.unit.bike != null) {
				OnLocalPlayerCreated ();
			} 
        }

        void OnEnable() {
            Ride.localPlayerRespawn += OnLocalPlayerCreated;
            Ride.localPlayerDie += OnLocalPlayerDie;
            Scenes.SceneHide += OnSceneHide;
            SettingInfo.settingChanged += OnSettingChanged;
        }

        void OnDisable() {
            Ride.localPlayerRespawn -= OnLocalPlayerCreated;
            Ride.localPlayerDie -= OnLocalPlayerDie;
            Scenes.SceneHide -= OnSceneHide;
            SettingInfo.settingChanged -= OnSettingChanged;
        }

        void OnSettingChanged(SettingInfo info) {
            if (inputSettingInfo == info) {
                // Takes effect on the next step, because the loop reads inputMode on every
                // iteration.
                _inputMode = inputSettingInfo.GetItem<RideInputModeInfo>();
            }
        }

        void OnLocalPlayerDie() {
            MonoBehaviourUtils.StopCoroutine(this, C_UpdateInput);
        }

        void OnSceneHide() {
            MonoBehaviourUtils.StopCoroutine(this, C_UpdateInput);
        }

        void OnLocalPlayerCreated() {
            _player = _ride.localPlayer;

            // Restarting keeps a single input loop running, bound to the new player.
            MonoBehaviourUtils.RestartCoroutine(this, C_UpdateInput);
        }

        IEnumerator C_UpdateInput() {
            yield return new WaitForEndOfFrame();

            // A fresh controller is built for each run of the loop, with one state per
            // RideInputKeyInfo in the database.
            var controller = new InputController(DB.GetItems<RideInputKeyInfo>());

            var unit = _player.unit;
            var rideAbilities = unit.GetComponent<RideUnitAbilities>();
            // The ability list is fixed when the loop starts. An ability unlocked mid-run is not
            // used until the next respawn.
            var abilities = rideAbilities.abilities
                .Where(a => a.info.IsUnlocked() || rideAbilities.freeUse)
                .Select(a => a.info)
                .ToArray()
                ;
            
            var bike = unit.bike;
            var bikeDynamic = bike.GetComponent<BikeDynamic>();

            _inputMode = inputSettingInfo.GetItem<RideInputModeInfo>();
            
            // bikeDynamic is never reassigned, so the loop runs until that component is destroyed,
            // since Unity's == null is true for destroyed objects.
            while (bikeDynamic != null) {
                
                // Counts as started only once the ride has begun and the countdown has reached
                // zero.
                bool started = _ride.isRideStarted && _ride.timeBeforeStart <= 0f;
                bool finished = _player.stateData.finished;
                bool autoTorque = inputMode.autoTorque;

                // Считываем кнопки
                controller.ClearState();
                float tilt = 0f;
                float torque = 0f;
                float brake = 0f;

                // The first source with a positive value wins. If two sources feed brake with 0
                // then 0.7, the first sets 0 and the second overwrites it with 0.7. With 0.5 then
                // 1.0, the 1.0 is skipped.
                for (int i = 0; i < _inputKeys.Count; i++) {
                    var key = _inputKeys[i];

                    if (controller.HasValue(key.info)) {
                        continue;
                    }

                    controller.SetValue(key.info, key.value);
                }

                // Right minus left: right 1 and left 0 gives 1, and both held gives 0.
                tilt = controller.GetValue(tiltRightKey) - controller.GetValue(tiltLeftKey);
                // Auto torque gives full throttle and no brake whatever the keys say.
                if (autoTorque) {
                    torque = 1;
                    brake = 0;
                } else {
                    torque = controller.GetValue(torqueKey);
                    brake = controller.GetValue(brakeKey);
                }

                if (finished) {
                    torque = 0;
                    // With a 0.02 s step the factor is 1, so tilt jumps straight to -0.1.
                    // Mathf.Lerp clamps larger factors to 1.
                    tilt = Mathf.Lerp(tilt, -0.1f, Time.deltaTime * 50f);
                    brake = 1f;

                    bikeDynamic.ForceBrake(forceBrake);

                } else if (!started) {
                    torque = 0;
                    brake = 1f;
                    tilt = 0;
                }

				bikeDynamic.UpdateInput(false, tilt, torque, brake);
                bikeDynamic.SetPhysicsEnabled(started);

                // Process abilities
                for (int j = 0; j < abilities.Length; j++) {
                    var ability = abilities[j];

                    // Fires on every step while the key is held, for as long as CanUse allows.
                    if (controller.HasValue(ability.inputKey) && rideAbilities.CanUse(ability)) {
                        rideAbilities.Use(ability);
                    }
                }
				
				// Gives one iteration per physics step.
				yield return new WaitForFixedUpdate();
			}
        }

        // Props --------------------

        public float forceBrake = 15f;

        public SettingInfo inputSettingInfo;

        public RideInputKeyInfo torqueKey;
        public RideInputKeyInfo brakeKey;
        public RideInputKeyInfo tiltLeftKey;
        public RideInputKeyInfo tiltRightKey;

        // Fields ---------------------

        static readonly List<IRideInputKey> _inputKeys = new List<IRideInputKey>();

        Ride _ride;
        IRidePlayer _player;

        RideInputModeInfo _inputMode;
        RideInputModeInfo _customInputMode;
    }
}
