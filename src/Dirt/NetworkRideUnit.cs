/*
 * Synchronises a ride unit's bike and actions between players over Photon. For the local player, a
 * coroutine periodically writes the bike rigidbody state into a 64-byte buffer and raises it as
 * event 23. Remote copies decode every such event, keep the latest state whose id matches theirs,
 * and each fixed step pull their bike toward a prediction made from it. Trick, ability and smile
 * actions are relayed as custom events and replayed only on the remote copy with the sender's id.
 * OnRidePlayerChanged picks which coroutine runs, and each coroutine calls it again when its loop
 * ends, so ownership changes switch modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellatix.Json;
using Vellatix.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt {
	public class NetworkRideUnit : RideUnit {
		/// <summary>
		/// Event code that marks state packets, both when sending them and when filtering them in
		/// OnEventCall.
		/// </summary>
		public const byte SyncUnitDataCode = 23;

		public bool sendReliable = true;
		/// <summary>
		/// Multiplies Time.fixedDeltaTime to give the blend factor per step. It is copied into the
		/// sync data when the remote coroutine starts, so a change only applies after a restart.
		/// </summary>
		public float lerpSpeed = 1.0f;

		private TrickPlayer _trickPlayer;
		private RideUnitAbilities _abilities;
		private RideUnitSmiles _smiles;

		/// <summary>
		/// Set when a remote trick or ability arrives; it ends the start-of-ride local-input phase
		/// early. RideReset clears it on ridePreStart.
		/// </summary>
		private bool _stopUseLocalInput;

		public double networkTime {
			get { return PhotonNetwork.time; }
		}

		/// <summary>
		/// OnRidePlayerChanged runs last, so a sync coroutine starts only after the components and
		/// ids it uses are cached.
		/// </summary>
		protected override void Init() {
			_trickPlayer = GetComponent<TrickPlayer>();
			_abilities = GetComponent<RideUnitAbilities>();
			_smiles = GetComponent<RideUnitSmiles>();
			_networkService = Ride.instance.GetComponent<NetworkService>();
			_networkId = RidePlayerUtils.GetPlayerRideId(ridePlayer);

			OnRidePlayerChanged();
		}

		/// <summary>
		/// Every subscription here has a matching removal in OnDisable, so a disabled unit neither
		/// sends nor replays events.
		/// </summary>
		protected override void OnEnable() {
			base.OnEnable();

			NetworkService.AddEventReceiver(OnPlayTrickEvent);
			_trickPlayer.startPlayingTrick += OnStartPlayingTrick;

			NetworkService.AddEventReceiver(OnUseAbilityEvent);
			_abilities.useAbility += OnUseAbility;

			NetworkService.AddEventReceiver(OnUseSmileEvent);
			_smiles.smileUsed += OnUseSmile;

			BaseRideRoom.eventCall += OnEventCall;

			Ride.ridePreStart += RideReset;
		}

		protected override void OnDisable() {
			base.OnDisable();

			NetworkService.RemoveEventReceiver(OnPlayTrickEvent);
			_trickPlayer.startPlayingTrick -= OnStartPlayingTrick;

			NetworkService.RemoveEventReceiver(OnUseAbilityEvent);
			_abilities.useAbility -= OnUseAbility;

			NetworkService.RemoveEventReceiver(OnUseSmileEvent);
			_smiles.smileUsed -= OnUseSmile;

			BaseRideRoom.eventCall -= OnEventCall;

			Ride.ridePreStart -= RideReset;
		}

		/// <summary>
		/// Only the local player's unit broadcasts. The item is stored under "item", which is the
		/// key ReceiveActionEvent reads back.
		/// </summary>
		private void SendActionEvent(Action<NetworkEventData> action, DBItem item) {
			if (ridePlayer != null && ridePlayer.isLocal) {
				var data = new Json.Hash();
				data.Set("item", item);
				_networkService.SendCustomEvent(action, _networkId, data);
			}
		}

		/// <summary>
		/// Acts only on the remote copy whose network id equals the sender's id. The local unit
		/// therefore ignores events about itself, and other units ignore events meant for someone
		/// else.
		/// </summary>
		private void ReceiveActionEvent<T>(NetworkEventData eventData, Action<T> action) where T : DBItem {
			if (_networkId == eventData.senderId && ridePlayer != null && !ridePlayer.isLocal) {
				action(eventData.data.GetDBItem("item", default(T)));
			}
		}

		private void OnStartPlayingTrick(TrickInfo item) {
			SendActionEvent(OnPlayTrickEvent, item);
		}

		private void OnPlayTrickEvent(NetworkEventData eventData) {
			ReceiveActionEvent<TrickInfo>(eventData, i => {
				// Switches this remote bike from the fixed start input to network sync, so the
				// trick plays against synced motion.
				_stopUseLocalInput = true;

				// Stopping first lets a newly received trick interrupt one that is still playing.
				_trickPlayer.StopPlaying();
				_trickPlayer.Play(i);
			});
		}

		private void OnUseAbility(AbilityInfo item) {
			SendActionEvent(OnUseAbilityEvent, item);
		}

		private void OnUseAbilityEvent(NetworkEventData eventData) {
			ReceiveActionEvent<AbilityInfo>(eventData, i => {
				_stopUseLocalInput = true;
				
				_abilities.ShowEffect(i);
			});
		}

		private void OnUseSmile(SmileInfo item) {
			SendActionEvent(OnUseSmileEvent, item);
		}

		private void OnUseSmileEvent(NetworkEventData eventData) {
			// Unlike tricks and abilities, smiles leave the local-input phase untouched.
			ReceiveActionEvent<SmileInfo>(eventData, i => _smiles.UseSmile(i));
		}

		/// <summary>
		/// Sends roughly sendRate packets per second. For example, a sendRate of 20 gives a delay
		/// of 0.05 s between sends.
		/// </summary>
		private IEnumerator C_SyncLocalPlayer() {
			var delay = 1.0f / PhotonNetwork.sendRate;
			var lastSendTime = networkTime;
			var state = _writeState;

			while (ridePlayer.isLocal) {
				// While there is no bike or the player is dead, nothing is sent. lastSendTime
				// keeps moving forward so the schedule resumes from now.
				while (bike == null || ridePlayer.stateData.dead) {
					lastSendTime = networkTime;

					yield return 0;
				}

				var body = bike.GetComponent<Rigidbody>();

				var dt = (float) (networkTime - lastSendTime);
				lastSendTime = networkTime;

				state.id = _networkId;
				state.time = lastSendTime;
				state.FromRigidbody(body);

				// The stream wraps the existing array and cannot grow, so a serialised state must
				// fit in 64 bytes. The whole buffer is sent whatever its fill.
				using (var stream = new MemoryStream(_writeBuffer))
				using (var writer = new BinaryWriter(stream)) {
					state.Write(writer);
				}

				SendStateData(_writeBuffer);

				// The next send is timed from this send's network time, and the loop yields frames
				// until then.
				var nextUpdate = lastSendTime + delay;
				while (networkTime < nextUpdate) {
					yield return 0;
				}
			}

			OnRidePlayerChanged();
		}

		/// <summary>
		/// _writeState and _readState are reused for every packet. _lastState stays null until a
		/// matching packet arrives and is cleared again while the remote bike is absent or dead.
		/// </summary>
		private RidePlayerSyncState _writeState = new RidePlayerSyncState();
		private RidePlayerSyncState _lastState;
		private RidePlayerSyncState _readState = new RidePlayerSyncState();

		private byte[] _writeBuffer = new byte[64];
		private byte[] _readBuffer = new byte[64];
		private NetworkService _networkService;
		private int _networkId;

		/// <summary>
		/// Nothing is sent outside a room. The raw buffer goes out with event code 23, and
		/// sendReliable chooses the delivery mode.
		/// </summary>
		private void SendStateData(object data) {
			if (GameNetwork.instance.inRoom) {
				PhotonNetwork.networkingPeer.OpRaiseEvent(SyncUnitDataCode, data, sendReliable, RaiseEventOptions.Default);
			}
		}

		/// <summary>
		/// Every unit decodes every packet carrying code 23 and only then drops those whose id is
		/// not its own.
		/// </summary>
		private void OnEventCall(byte eventCode, object content, int senderId) {
			if (eventCode != SyncUnitDataCode) {
				return;
			}

			using (var stream = new MemoryStream((byte[]) content, false))
			using (var reader = new BinaryReader(stream)) {
				_readState.Read(reader);
			}

			if (_readState.id != _networkId) {
				return;
			}

			if (_lastState == null) {
				_lastState = new RidePlayerSyncState();
			}

			// The state is copied because _readState is overwritten by the next decoded packet.
			_lastState.Copy(_readState);
		}

		private IEnumerator C_SyncOtherPlayer() {
			var ride = Ride.instance;
			var syncData = new RidePlayerSyncData {
				rideUnit = this,
				lerpSpeed = lerpSpeed,
				sceneBounds = GetSceneBounds()
			};

			while (!ridePlayer.isLocal && !syncData.corrupted) {
				// Clearing _lastState here means that after a respawn, sync resumes only once a
				// fresh packet arrives, not from a stale pre-death state.
				while (bike == null || _lastState == null || ridePlayer.stateData.dead) {
					_lastState = null;
					yield return 0;
				}

				// During the first 1.5 s of ride time, the remote bike gets a fixed input instead
				// of network state, unless a remote trick or ability has already arrived.
				var useLocalInput = !_stopUseLocalInput && ride.isRideStarted && ride.rideTime >= 0.0f && ride.rideTime < 1.5f;
				
				syncData.currentState = _lastState;
				syncData.currentTime = networkTime;

				if (useLocalInput) {
					UseLocalInput(this);
				} else {
					SyncUnit(syncData);
				}

				// Steps at fixed update, in line with the MovePosition and MoveRotation calls in
				// SyncUnit.
				yield return new WaitForFixedUpdate();
			}
			
			// After corruption the player is crashed if still alive, and its pointId is lowered to
			// at most the local player's. Then the coroutine waits for the network disconnect to
			// finish.
			if (syncData.corrupted && ride != null) {
				Debug.LogWarning("Force crash player and disconnect");

				if (!ridePlayer.stateData.dead) {
					ride.CrashPlayer(ridePlayer, ride.timer);	
				}
				
				ridePlayer.stateData.pointId = Mathf.Min(ridePlayer.stateData.pointId, ride.localPlayer.stateData.pointId);
				
				var networkService = ride.GetComponent<NetworkService>();
				yield return networkService.DisconnectFromNetwork();
			}

			OnRidePlayerChanged();
		}

		/// <summary>
		/// Drives the bike with a constant input through BikeDynamic instead of applying network
		/// state.
		/// </summary>
		public static void UseLocalInput(RideUnit unit) {
			var bike = unit.bike;
			var bikeDynamic = bike.GetComponent<BikeDynamic>();

			bikeDynamic.UpdateInput(false, 0.0f, 1.0f, 0.0f);
		}

		/// <summary>
		/// Blends the bike toward a predicted pose built from the latest state. If either the
		/// current or the new pose leaves the scene bounds or has a malformed rotation, it restores
		/// the last good pose and flags the data as corrupted, which ends the remote loop.
		/// </summary>
		public static void SyncUnit(RidePlayerSyncData syncData) {
			var speed = syncData.lerpSpeed;
			var bounds = syncData.sceneBounds;
			
			var bike = syncData.rideUnit.bike;
			var body = bike.GetComponent<Rigidbody>();
			var bikeTransform = bike.transform;
			var deltaTime = Time.fixedDeltaTime * speed;
			
			var state = syncData.currentState;
			// Age of the received state in network time. It drives both position extrapolation and
			// rotation prediction.
			var elapsedTime = (float)(syncData.currentTime - state.time);

			var prevState = syncData.prevState;
			var wasNew = state != prevState;
			syncData.prevState = state;

			var bodyPosition = body.position;
			var bodyRotation = body.rotation;

			// On the first call, the previous pose is seeded from the body, so a corrupt first
			// frame still has a fallback pose.
			if (!syncData.wasSynced) {
				syncData.prevPosition = bodyPosition;
				syncData.prevRotation = bodyRotation;
			}

			var corrupted = false;
			var underWorld = false;

			// Position is the nudged received position plus velocity times age. For example,
			// received z 10, velocity z 5 and age 0.1 s give about z 10.5.
			var predictedPosition = GetPredictedPosition(bodyPosition, state.position, elapsedTime) + state.velocity * elapsedTime;
			var predictedRotation = GetPredictedRotation(state.rotation, bodyRotation, elapsedTime);

			// The blend factor is fixedDeltaTime times lerpSpeed. With 0.02 and 1, each step
			// covers 2% of the gap to the prediction.
			var lerpedPosition = Vector3.Lerp(bodyPosition, predictedPosition, deltaTime);
			var lerpedRotation = Quaternion.Slerp(bodyRotation, predictedRotation, deltaTime);

			// The x axis is held at the bike's current x, so sync only moves it in y and z.
			lerpedPosition.x = bikeTransform.position.x;

			var correctPoint = bounds.Contains(bodyPosition)
							   && bounds.Contains(lerpedPosition)
							   && QuaternionCorrect(bodyRotation)
							   && QuaternionCorrect(lerpedRotation);

			if (!correctPoint) {
				Debug.LogWarning("Bike point corrupted");
				
				underWorld = true;
			}

			// Fallback: the previous good position is clamped into the bounds and the previous
			// rotation restored. syncData.corrupted stops C_SyncOtherPlayer after this step.
			if (underWorld) {
				lerpedPosition = bounds.ClosestPoint(syncData.prevPosition);
				lerpedRotation = syncData.prevRotation;
				corrupted = true;
				syncData.corrupted = true;
			}

			var deltaPosition = lerpedPosition - bodyPosition;

			// Every rigidbody is shifted by the same delta so the bike's parts keep their relative
			// offsets. On corruption their velocities are zeroed first.
			foreach (var rigidbody in bike.rigidbodies) {
				if (corrupted) {
					rigidbody.velocity = Vector3.zero;
					rigidbody.angularVelocity = Vector3.zero;
				}

				rigidbody.MovePosition(rigidbody.position + deltaPosition);
			}

			body.MoveRotation(lerpedRotation);

			// Copying the received velocities lets physics carry the bike forward between packets.
			// Kinematic bodies and corrupted frames skip this.
			if (!corrupted && !body.isKinematic) {
				body.velocity = state.velocity;
				body.angularVelocity = state.angularVelocity;
			}

			syncData.prevPosition = lerpedPosition;
			syncData.prevRotation = lerpedRotation;
		}

		private static bool VectorCorrect(Vector3 v) {
			return FloatCorrect(v.x) && FloatCorrect(v.y) && FloatCorrect(v.z);
		}

		private static bool FloatCorrect(float v) {
			return !Single.IsNaN(v) && !Single.IsInfinity(v);
		}

		private static bool QuaternionCorrect(Quaternion q) {
			return QuaternionElementCorrect(q.x)
				   && QuaternionElementCorrect(q.y)
				   && QuaternionElementCorrect(q.z)
				   && QuaternionElementCorrect(q.w);
		}

		private static bool QuaternionElementCorrect(float v) {
			// A unit quaternion's components lie within ±1. The ±2 limit allows slack while
			// rejecting garbage values.
			return FloatCorrect(v) && v >= -2.0f && v <= 2.0f;
		}

		/// <summary>
		/// If the received position is more than 2 units away, it is returned as is. If it is
		/// closer than fixedDeltaTime, it is also returned unchanged. Otherwise it is pushed a
		/// little past itself along the gap: current z 9, received 10 and fdt 0.02 give 10.02.
		/// </summary>
		public static Vector3 GetPredictedPosition(Vector3 current, Vector3 received, float t) {
			var result = received;

			var delta = received - current;
			var distance = delta.magnitude;

			if (distance > 2.0f) {
				result = received;
			} else if (distance > Time.fixedDeltaTime) {
				result += delta * Time.fixedDeltaTime;
			}

			return result;
		}

		/// <summary>
		/// States older than 0.25 s return the received rotation directly. Otherwise the rotation
		/// from old to received is mapped into the range -180 to 180 degrees and scaled by the age.
		/// For example, 40° at 0.1 s rotates the old rotation by 4°.
		/// </summary>
		public static Quaternion GetPredictedRotation(Quaternion received, Quaternion old, float elapcedTime) {
			var maxTime = 0.25f;

			if (elapcedTime > maxTime) {
				return received;
			}

			var q1 = received;
			var q0 = old;
			var delta = q1 * Quaternion.Inverse(q0);

			var angle = 0.0f;
			var axis = Vector3.zero;
			delta.ToAngleAxis(out angle, out axis);

			if (angle > 180.0f) {
				angle -= 360.0f;
			}

			angle = (angle * elapcedTime) % 360.0f;
			var predicted = Quaternion.AngleAxis(angle, axis) * q0;

			return predicted;
		}

		/// <summary>
		/// A new Bounds starts at the origin with zero size, so the box always contains the origin
		/// as well as the start and end points. It then grows by 10, 125 and 250 on each side.
		/// </summary>
		public static Bounds GetSceneBounds() {
			var ride = Ride.instance;
			var bounds = new Bounds();

			bounds.Encapsulate(ride.startWorldPoint);
			bounds.Encapsulate(ride.endWorldPoint);

			bounds.size += new Vector3(20.0f, 250.0f, 500.0f);

			return bounds;
		}

		private void RideReset() {
			_stopUseLocalInput = false;
		}

		/// <summary>
		/// The other mode's coroutine is stopped first, so local and remote sync never run
		/// together.
		/// </summary>
		protected void OnRidePlayerChanged() {
			if (ridePlayer.isLocal) {
				this.StopCoroutine(C_SyncOtherPlayer);
				this.RestartCoroutine(C_SyncLocalPlayer);
			} else {
				this.StopCoroutine(C_SyncLocalPlayer);
				this.RestartCoroutine(C_SyncOtherPlayer);
			}
		}
	}
}
