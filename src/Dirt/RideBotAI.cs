/*
 * Controls a bot rider's bike. It listens to static ride events and, when its own player spawns,
 * applies a difficulty-based speed modifier and restarts two coroutines. C_UpdateInput runs once
 * per physics step: it raycasts for obstacles, reacts to the bike's pitch, and sends throttle,
 * tilt, brake and nitro to BikeDynamic. C_CrazyBot periodically writes a random extra tilt into
 * _crazyTilt, which the input loop adds unless the bot was recently marked stuck. Near-zero
 * forward speed launches C_StuckTimer, which either kills the player or records a stuck time. A
 * death stops every coroutine until the next respawn.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt
{
	public class RideBotAI : MonoBehaviour
	{
		/// <summary>
		/// Used both as the brake force when finished and as the rate at which tilt eases toward
		/// -0.1.
		/// </summary>
		public const float ForceBrake = 50f;

		private Ride _ride;
		private RideUnit _unit;
		private IRidePlayer _player;
		private RideBots _rideBots;
		/// <summary>
		/// Set through SetDifficult. A higher value gives fewer nitro charges (from 0.5 up), a
		/// lower speed modifier, wider random swings and longer nitro intervals.
		/// </summary>
		private float _difficult;
		private AbilityInfo _nitroAbilityInfo;
		private RideUnitAbilities _abilities;
		private RideUnitSmiles _unitSmiles;
		private SmileInfo[] _smiles;

		/// <summary>
		/// Written only by C_CrazyBot and read by C_UpdateInput, so the two coroutines share it
		/// across frames.
		/// </summary>
		private float _crazyTilt;
		private int _nitroLeft;
		private int _deadsCounter;
		/// <summary>
		/// Written by C_StuckTimer. C_UpdateInput treats the next 10 seconds as stuck and leaves
		/// out the crazy tilt then.
		/// </summary>
		private float _stuckTime;

		private Bike _bike;
		private BikeDynamic _bikeDynamic;
		private Vector3 _floorUp = Vector3.up;
		/// <summary>
		/// Raycast results are cached here and refreshed only every few physics steps, so they can
		/// be up to four loop passes old.
		/// </summary>
		private bool _hasForwardObstacle;
		private bool _hasHorizontalObstacle;

		public bool bikeExist
		{
			// Unity's overloaded null check also treats destroyed objects as null, so the
			// coroutine loops end once the bike is gone.
			get { return _bike != null && _bikeDynamic != null; }
		}

		private void Awake()
		{
			_ride = Ride.instance;
			_unit = GetComponent<RideUnit>();
			_player = _unit.ridePlayer;
			_abilities = GetComponent<RideUnitAbilities>();
			_unitSmiles = GetComponent<RideUnitSmiles>();
			_smiles = _player.playerData.smilesPackInfo.smiles;
		}

		private void Start()
		{
			_rideBots = _ride.GetComponentInChildren<RideBots>();
			_nitroAbilityInfo = _rideBots._nitroAbilityInfo;

			// Covers a player that was already alive before this component subscribed, since its
			// respawn event may have fired earlier.
			if (!_player.stateData.dead && _unit.bike != null)
			{
				OnPlayerCreated(_player);
			}
		}

		public void SetDifficult(float difficult)
		{
			_difficult = difficult;
		}

		private void OnEnable()
		{
			Ride.playerRespawn += OnPlayerCreated;
			Ride.playerDie += OnPlayerDie;
			Scenes.SceneHide += OnSceneHide;
			Ride.rideStart += OnRideStart;
			Ride.playerFinished += OnPlayerFinished;
		}

		private void OnDisable()
		{
			Ride.playerRespawn -= OnPlayerCreated;
			Ride.playerDie -= OnPlayerDie;
			Scenes.SceneHide -= OnSceneHide;
			Ride.rideStart -= OnRideStart;
			Ride.playerFinished -= OnPlayerFinished;
		}

		private void OnRideStart()
		{
			ClearState();
			UseRandomSmile(0.25f);
		}

		private void ClearState()
		{
			// Random.Range on ints excludes the maximum, so difficulty 0.5 or more gives 0 to 2
			// nitro charges and anything lower gives 1 to 3.
			_nitroLeft = _difficult >= 0.5f ? Random.Range(0, 3) : Random.Range(1, 4);
			_deadsCounter = 0;
		}

		private void OnPlayerCreated(IRidePlayer player)
		{
			// The events are static and fire for every rider, so each bot reacts only to its own
			// player.
			if (_player == player)
			{
				_bike = _unit.bike;
				_bikeDynamic = _bike.GetComponent<BikeDynamic>();
				if (_bikeDynamic == null)
				{
					Debug.LogWarning("Bike exist but doesnt have dynamic component");
				}
				else
				{
					// Difficulty 0 gives +0.2, 0.5 gives +0.05 and 1 gives -0.1.
					float botSpeedModifier = Mathf.Lerp(-0.1f, 0.2f, 1f - _difficult);
					_bikeDynamic.AddBotSpeed(botSpeedModifier);
					MonoBehaviourUtils.RestartCoroutine(this, C_UpdateInput);
					MonoBehaviourUtils.RestartCoroutine(this, C_CrazyBot);
				}
			}
		}

		private void OnPlayerFinished(IRidePlayer player)
		{
			if (_player == player)
			{
				UseRandomSmile(0.5f);
			}
		}

		private void OnSceneHide()
		{
			StopAllCoroutines();
		}

		private void OnPlayerDie(IRidePlayer player)
		{
			if (_player == player)
			{
				_deadsCounter++;
				// Halts input and crazy tilt until OnPlayerCreated restarts them on respawn.
				StopAllCoroutines();
				// The smile chance grows with deaths and stops at 10: 2 deaths give 0.2 * 0.25 =
				// 0.05, and 10 or more give 0.25.
				UseRandomSmile(Mathf.InverseLerp(0, 10, _deadsCounter) * 0.25f);
			}
		}

		private void UseRandomSmile(float probability)
		{
			// All three conditions must hold: the random roll passes, usages are below the limit,
			// and the player is a bot.
			if (Random.value < probability && _unitSmiles.currenUsages < _unitSmiles.maxUsages && _player.IsBot())
				_unitSmiles.UseSmile(_smiles.RandomItem());
		}

		/// <summary>
		/// Samples the bike's z position every frame for 3 seconds. Net progress below 1 with total
		/// movement also below 1 counts as a death. Net progress below 1 after at least 1 unit of
		/// back-and-forth movement only records the stuck time.
		/// </summary>
		private IEnumerator C_StuckTimer()
		{
			var bikeTransform = _bike.transform;
			var position = bikeTransform.position;
			var startDistance = position.z;
			var prevDistance = startDistance;
			var currentDistance = startDistance;
			var sumDistance = 0f;
			var endTime = Time.time + 3;

			while (bikeExist && Time.time < endTime)
			{
				currentDistance = bikeTransform.position.z;
				sumDistance += Mathf.Abs(currentDistance - prevDistance);
				prevDistance = currentDistance;
				yield return 0;
			}

			var deltaDistance = currentDistance - startDistance;

			if (bikeExist && deltaDistance < 1f)
			{
				if (sumDistance < 1f)
				{
					_ride.PlayerDie(_player);
				}
				else
				{
					_stuckTime = Time.time;
				}
			}
		}

		private IEnumerator C_CrazyBot()
		{
			_crazyTilt = 0f;

			var postSpawnTimerModifier = (1f - _difficult * 0.5f);
			// On the first spawn _deadsCounter is 0, so there is no wait. With 2 deaths,
			// difficulty 0.5 and a roll of 8, the wait is 8 * 2 * 0.75 = 12 seconds.
			yield return new WaitForSeconds(Random.Range(6f, 12f) * _deadsCounter * postSpawnTimerModifier);

			while (true)
			{
				_crazyTilt = 0f;
				var independentRandom = Random.Range(-1f, 1f);
				var difficultRandom = Random.Range(-_difficult, _difficult);
				// Example with difficulty 0.5, independentRandom 0.2 and difficultRandom 0.1: the
				// delay is (1 - 0.3) * 5 = 3.5 s, the tilt is (0.1 + 0.1) * 2 = 0.4, and it lasts
				// |0.02| * 3 = 0.06 s. At difficulty 0 both terms are 0, so the crazy tilt stays
				// 0.
				var nextActionDelay = (1f - Mathf.Abs(difficultRandom + independentRandom)) * 5f;
				yield return new WaitForSeconds(nextActionDelay);

				_crazyTilt = (difficultRandom + independentRandom * _difficult) * 2f;
				var actionLength = Mathf.Abs(difficultRandom * independentRandom) * 3f;
				yield return new WaitForSeconds(actionLength);
			}
		}

		private IEnumerator C_UpdateInput()
		{
			yield return new WaitForEndOfFrame();
			const int checkPhysicsDelay = 4;

			var bikeTransform = _bike.transform;
			var bikeBody = _bike.GetComponent<Rigidbody>();
			var abilities = _unit.GetComponent<RideUnitAbilities>();

			var torque = 0f;
			// The first nitro comes at a random time within 2 + 10 * difficulty seconds of ride
			// time, e.g. up to 7 s at difficulty 0.5.
			var waitNitroTimeLeft = Random.Range(0f, 2 + 10 * _difficult);
			var airTime = 0f;
			var wasInAir = false;

			// Spreads the raycast steps of different bots over the 4-step cycle. A start of 0
			// still casts on the first active pass, because the decrement makes it -1.
			var startPhysicsFrame = Random.Range(0, checkPhysicsDelay);
			_hasForwardObstacle = false;
			_hasHorizontalObstacle = false;
			_floorUp = Vector3.up;
			var framesToUpdate = startPhysicsFrame;

			while (bikeExist)
			{
				// Counts as started only once the ride is flagged started and the countdown has
				// reached zero.
				var started = _ride.isRideStarted && _ride.timeBeforeStart <= 0f;
				var finished = _player.stateData.finished;
				var active = started && !finished;

				/* Инпут */
				var jump = false;
				var nitro = false;
				var tilt = 0f;
				var brake = 0f;

				if (started)
				{
					/* Обновляем только если сам заезд начался */
					waitNitroTimeLeft -= Time.deltaTime;
					torque = 1f;
				}

				var fWheelGround = _bike.frontWheelIsGrounded;
				var rWheelGround = _bike.rearWheelIsGrounded;
				var bikeUp = bikeTransform.up;
				_floorUp = Vector3.up;

				if (active && --framesToUpdate <= 0)
				{
					/* Если заезд не закончился и обновляем окружающую среду */
					var fWheelPosition = _bike.frontWheel.transform.position;
					var rWheelPosition = _bike.rearWheel.transform.position;
					framesToUpdate = checkPhysicsDelay;

					// Casts 3 units from the front wheel along the bike's own forward, and 6 units
					// from the rear wheel along world forward.
					_hasForwardObstacle = Physics.Raycast(fWheelPosition, bikeTransform.forward, 3f);
					_hasHorizontalObstacle = Physics.Raycast(rWheelPosition, Vector3.forward, 6f);
				}

				var inAir = !fWheelGround && !rWheelGround;
				if (inAir)
				{
					airTime = wasInAir ? airTime + Time.fixedDeltaTime : 0f;
				}

				wasInAir = inAir;

				var deltaDiff = MathUtils.GetAngleBetween(_floorUp, bikeUp, Vector3.right);
				var independentRandom = Random.Range(-1f, 1f);
				var difficultRandom = Random.Range(-_difficult, _difficult);
				// The modifiers jitter the thresholds and the tilt strength: at difficulty 1,
				// sense ranges from 0.7 to 1.3 and tilt from 0.4 to 1.6.
				var senseModifier = 1f - difficultRandom * 0.2f - independentRandom * 0.1f;
				var tiltModifier = 1f - difficultRandom * 0.4f - independentRandom * 0.2f;

				// Sets tilt to -1 times the modifier; the pitch branches below may then overwrite
				// this value.
				if (started && _hasForwardObstacle)
				{
					tilt = -1f * tiltModifier;
				}

				var criticalAirDif = -35f * senseModifier;
				var criticalForwardGroundDif = -15f * senseModifier;
				var criticalRearGroundDif = 30f * senseModifier;

				if (inAir)
				{
					if (deltaDiff > 0f)
					{
						tilt = -1f * tiltModifier;
					}
					else if ((deltaDiff < criticalAirDif && !_hasHorizontalObstacle) || (deltaDiff < -60f))
					{
						var normalInAirDif = Mathf.Abs((deltaDiff - criticalAirDif) / 90f) * 1f;
						tilt = normalInAirDif * tiltModifier;
					}
				}
				else if (!fWheelGround && deltaDiff < criticalForwardGroundDif)
				{
					// Only the front wheel is off the ground here. With deltaDiff -33 and a
					// threshold of -15, the tilt is 18 / 90 * 4 = 0.8 times the modifier.
					var normalInAirDif = Mathf.Abs((deltaDiff - criticalForwardGroundDif) / 90f) * 4f;
					tilt = normalInAirDif * tiltModifier;
				}
				else if (!rWheelGround && deltaDiff > criticalRearGroundDif)
				{
					tilt = -1f * tiltModifier;
				}

				// _stuckTime starts at 0, so this is also true while Time.time is below 10.
				var stucked = Time.time - _stuckTime < 10f;
				var velZZ = bikeBody.velocity.z;

				if (started && !finished && Math.Abs(velZZ) < 0.05f)
				{
					/* Если перемещается со скоростью меньше 50 мм/с. */
					MonoBehaviourUtils.StartCoroutine(this, C_StuckTimer);
				}

				if (!stucked)
				{
					tilt += _crazyTilt;
				}

				// The timer only counts down after the start, so nitro is never requested before
				// it.
				if (waitNitroTimeLeft < 0f)
				{
					waitNitroTimeLeft = Random.Range(0f, 5 + 30 * _difficult);
					nitro = true;
				}

				if (finished)
				{
					jump = false;
					torque = 0f;
					// Lerp clamps t to 1, so with a step of 0.02 s or more the tilt jumps straight
					// to -0.1.
					tilt = Mathf.Lerp(tilt, -0.1f, Time.deltaTime * ForceBrake);
					brake = 1f;
					nitro = false;
					_bikeDynamic.ForceBrake(ForceBrake);
				}
				else if (!started)
				{
					jump = false;
					torque = 0f;
					brake = 1f;
					nitro = false;
					tilt = 0f;
				}

				_bikeDynamic.UpdateInput(jump, tilt, torque, brake);
				_bikeDynamic.SetPhysicsEnabled(started);

				// A request without charges or while the ability is unavailable is dropped, and
				// the timer has already been re-rolled.
				if (nitro && _nitroLeft > 0 && abilities.CanUse(_nitroAbilityInfo))
				{
					abilities.Use(_nitroAbilityInfo);
					_nitroLeft--;
				}

				if (started && !finished)
				{
					UseRandomSmile(0.0005f);
				}

				// Paces the loop to physics steps, so each pass issues one input.
				yield return new WaitForFixedUpdate();
			}

		}
	}
}
