/*
 * Runs one race as an abstract Unity component. It holds a single static instance, clones enabled
 * ride modules under itself, builds the track, creates a unit per player, and tracks progress,
 * checkpoints, deaths, respawns, finishing order and exit. Subclasses supply the player list, the
 * track string and the handling of local deaths and finishes. InitializeTrack, CreateUnits and
 * InitUnits are protected steps that this class does not call itself. Time comes from a RideTimer
 * on the same object: a countdown of _waitStartTime seconds follows rideStartedTime, after which
 * coroutines refresh progress, checkpoints and positions until everyone has finished. Static
 * events announce each phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class Ride : MonoBehaviour
	{
		/// <summary>
		/// Set through CheckInstance in Awake; a second Ride logs an error and skips the rest of
		/// its Awake.
		/// </summary>
		private static Ride _instance;
		private RideTimer _timer;

		/// <summary>
		/// Countdown length in seconds between the given start time and the real start; it is also
		/// subtracted from rideTime and from each player's finish time.
		/// </summary>
		[SerializeField] private float _waitStartTime = 5f;
		[SerializeField] private float _respawnTime = 3f;

		public float respawnTime { get { return _respawnTime; } }
		/// <summary>
		/// A negative value turns off the grace period that begins when a non-local player finishes
		/// first.
		/// </summary>
		[SerializeField] private float _waitFinishTime = -1f;
		/// <summary>
		/// Only point ids divisible by this count as checkpoints: with 3, ids 3, 6 and 9 qualify
		/// and 4 does not.
		/// </summary>
		[SerializeField] private int _itemsPerCheckpoint = 1;
		[SerializeField] private RideUnitInfo _unitInfo;
		/// <summary>
		/// When set, a respawn may be placed level with the leading rider instead of at the last
		/// checkpoint; see GetSpawnPlayer.
		/// </summary>
		[SerializeField] private bool _useOtherPlayersSpawnPoints;
		[SerializeField] private float _maxPlayerProgressForSpawn = 0.8f;

		private RideCameraModule _rideCameraModule;

		private double _rideStartedTime;
		private double _rideFinishedTime;
		/// <summary>
		/// World X of each lane, computed as track X plus each playerLines offset and indexed by a
		/// player's wayIndex.
		/// </summary>
		private float[] _baseSpawns;

		private List<IRidePlayer> _players = new List<IRidePlayer>();
		/// <summary>
		/// Holds the same players as _players, re-sorted by UpdatePlayersResultPosition.
		/// </summary>
		private List<IRidePlayer> _playersByPosition = new List<IRidePlayer>();

		/// <summary>
		/// Track items are scanned in index order by GetRidePointId, and the index is the point id
		/// used for checkpoints and spawns.
		/// </summary>
		private TrackItemBase[] _items;
		private bool _isRideStarted;
		private float _startWorldZ;
		private float _endWorldZ;

		/// <summary>
		/// Maps a module type to the component found for it; GetModule fills it lazily and
		/// InitModules clears it.
		/// </summary>
		private Dictionary<Type, Component> _modulesCache = new Dictionary<Type, Component>();

        private Vector3 _startWorldPoint;
		private Vector3 _endWorldPoint;

        private TrackStart _trackStart;

		private IRidePlayer _localPlayer;

		#region Static

		public static Ride instance { get { return _instance; } }
		public static event Action unitsInited;
		public static event Action unitsCreated;
        public static event Action playersChanged;
		public static event Action clearState;
		public static event Action ridePreStart;
		public static event Action rideStart;
        public static event Action trackCreated;

        public static event Action ridePreFinish;
        public static event Action rideFinish;

        public static event Action localPlayerRespawn;
        public static event Action localPlayerDie;
        public static event Action localPlayerFinished;

		public static event Action rideReady;

        public static event Action<IRidePlayer> playerDie;
        public static event Action<IRidePlayer> playerRespawn;
        public static event Action<IRidePlayer> playerFinished;

		public static event Action rideQuit;

		public static event Action<IRidePlayer> playerBikeCreated;
		public static event Action<IRidePlayer> playerRiderCreated;
		public static event Action<IRidePlayer> playerRagdollCreated;

		#endregion

		public Track track { get; private set; }
        public RideInfo info { get; private set; }
		public IRidePlayer localPlayer { get { return _localPlayer; } }
		public IList<IRidePlayer> players { get { return _players; } }
		public IList<IRidePlayer> playersByPosition { get { return _playersByPosition; } }
		public IEnumerable<IRidePlayer> finishedPlayers { get { return players.Where(p => p.stateData.finished); } }

		/// <summary>
		/// Returns true for an empty player list, so the progress coroutines would stop at once.
		/// </summary>
		public bool allPlayersFinished
		{
			get
			{
				for (var i = 0; i < _players.Count; i++)
				{
					var p = _players[i];
					if (!p.stateData.finished)
					{
						return false;
					}
				}
				return true;
			}
		}
		public bool isRideStarted { get { return _isRideStarted; } }
		public bool isRideFinished { get; private set; }
		public bool isRideQuited { get; private set; }
		public bool isRiderRestarted { get; protected set; }

		/// <summary>
		/// With start 100, wait 5 and timer 102 this gives 3. The clamp keeps it in [0, 5], so it
		/// reads 0 once the countdown is over or after ClearRideState sets the start to -1.
		/// </summary>
		public float timeBeforeStart { get { return Mathf.Clamp((float) (rideStartedTime + _waitStartTime - timer), 0, _waitStartTime); } }

		public float timeBeforeFinish
		{
			get
			{
				// -1 means no finish countdown is running, or the countdown is turned off.
				if (_rideFinishedTime < 0 || _waitFinishTime < 0)
				{
					return -1;
				}
				return Mathf.Clamp((float)(rideFinishedTime + _waitFinishTime - timer), 0, _waitFinishTime);
			}
		}
		public double rideStartedTime { get { return _rideStartedTime; } }
		public double rideFinishedTime { get { return _rideFinishedTime; } }
		public double timer { get { return _timer.timer; } }
		/// <summary>
		/// Counts from the end of the countdown and is negative during it: start 100, wait 5 and
		/// timer 110 give 5.
		/// </summary>
		public float rideTime { get { return (float) (timer - rideStartedTime - _waitStartTime); } }

		public RideUnitInfo unitInfo { get { return _unitInfo; } }
        /// <summary>
        /// Compares the first finished player in position order with the local player; when nobody
        /// has finished, the result is null, so this is true only if there is no local player.
        /// </summary>
        public bool isLocalPlayerWin { get { return _playersByPosition.FirstOrDefault(p => p.stateData.finished) == localPlayer; } }
		public TrackStart trackStart { get { return _trackStart; } }

        /// <summary>
        /// The base ride does not allow restart; Restart below does nothing unless overridden.
        /// </summary>
        public virtual bool canRestart { get { return false; } }

		#region Абстрактные методы

		protected abstract IEnumerable<IRidePlayer> GetAllPlayers();

		protected abstract void Initialize();

		public abstract string GetTrackString();

		protected abstract void LocalPlayerDie(IRidePlayer player);

		protected abstract void LocalPlayerFinished(IRidePlayer player);

		#endregion

		/// <summary>
		/// Unless overridden, each call returns a new random value in [0, 1].
		/// </summary>
		public virtual float GetBotDifficult(IRidePlayer player)
		{
			return UnityEngine.Random.Range(0f, 1f);
		}

        public Vector3 startWorldPoint
        {
            get { return _startWorldPoint; }
        }

        public Vector3 endWorldPoint
        {
            get { return _endWorldPoint; }
        }


		public IRidePlayer GetPlayer(Bike bike)
		{
			return GetPlayer<IRidePlayer>(bike);
		}

		/// <summary>
		/// Does a linear search by bike; the as cast returns null when the match is not a T.
		/// </summary>
		public T GetPlayer<T>(Bike bike) where T : class, IRidePlayer
		{
			if (bike == null)
			{
				throw new ArgumentNullException("bike");
			}
			return players.FirstOrDefault(p => p.unit.bike == bike) as T;
		}

		public IRidePlayer GetPlayer(Rider rider)
		{
			return GetPlayer<IRidePlayer>(rider);
		}

		public T GetPlayer<T>(Rider rider) where T : class, IRidePlayer
		{
            if (rider == null)
			{
				throw new ArgumentNullException("rider");
			}
			return players.FirstOrDefault(p => p.unit.rider == rider) as T;
		}

		/// <summary>
		/// Modules must be cloned before the camera lookup, because GetModule searches this
		/// object's children. The subclass Initialize runs last, when timer, info and modules are
		/// available.
		/// </summary>
		private void Awake()
		{
			if (!MonoBehaviourUtils.CheckInstance(this, ref _instance))
			{
				Debug.LogError("Ride object duplicated");
				return;
			}

			_timer = GetComponent<RideTimer>();
            info = DBUtils.GetDBItem<RideInfo>(this);
			InitModules();
			_rideCameraModule = GetModule<RideCameraModule>();

			Initialize();
		}

		private void InitModules()
		{
			_modulesCache.Clear();

            // Keeps enabled modules compatible with this ride's info and orders them by priority.
            // Each prefab is cloned and reset under this transform, so GetComponentInChildren can
            // find it.
            var items = DB.GetItems<RideModuleInfo>()
                .Where(m => m.enabled && m.IsCompatible(info))
                .ToArraySorted(m => m.priority);

			foreach (var item in items)
			{
				var module = DBUtils.LoadPrefab<Transform>(item).Clone();
				module.name = item.name;
			    module.ResetPRS(transform);
			}
		}

		/// <summary>
		/// Initializes the track.
		/// </summary>
		protected void InitializeTrack()
		{
			// Expects a Track, TrackStart, RideStartPoint and RideFinishPoint in the scene. The
			// start and finish Z values captured here define the 0..1 progress range.
			track = FindObjectOfType<Track>();
			track.GenerateFromString(GetTrackString());
			_items = track.generatedItems.ToArray();
		    _trackStart = FindObjectOfType<TrackStart>();

			var trackX = track.transform.position.x;
			_baseSpawns = ArrayUtils.SelectArray(track.playerLines, x => trackX + x);

            _startWorldPoint = FindObjectOfType<RideStartPoint>().transform.position;
            _endWorldPoint = FindObjectOfType<RideFinishPoint>().transform.position;
			_startWorldZ = _startWorldPoint.z;
			_endWorldZ = _endWorldPoint.z;
			
            // Cameras are reset only after listeners have seen the new track.
            CommonUtils.SafeInvoke(trackCreated);
			ResetCamera();
		}

		protected void OnRideReady()
		{
			CommonUtils.SafeInvoke(rideReady);
		}

		protected void PrepareCache()
		{
			players.ForEach(p => p.unit.PrepareCache());
		}

		protected void ResetCamera()
		{
			_rideCameraModule.ResetCameras();
		}

		/// <summary>
		/// The -1 times act as markers: timeBeforeFinish returns -1 while _rideFinishedTime is
		/// negative, and PlayerFinished starts a finish countdown only in that state.
		/// </summary>
		public void ClearRideState()
		{
			_isRideStarted = false;
			_rideStartedTime = -1;
			isRideFinished = false;
			_rideFinishedTime = -1;
			isRiderRestarted = false;
		    CommonUtils.SafeInvoke(clearState);
		}

		/// <summary>
		/// Starts the ride.
		/// </summary>
		/// <param name="startTime">Start time.</param>
		public void StartRide(double startTime)
		{
			if (_isRideStarted)
			{
				Debug.LogWarning("Ride already started");
				return;
			}
			// Sorts positions before the start so they reflect the current state during the
			// countdown.
			UpdatePlayersResultPosition();
			Debug.Log("Ride started at " + startTime + "; current time " + timer);
			_rideStartedTime = startTime;
			_isRideStarted = true;
			CommonUtils.SafeInvoke(ridePreStart);
			// The coroutines, OnStartRide and rideStart wait until timeBeforeStart reaches 0;
			// ridePreStart fires at once.
			MonoBehaviourUtils.WaitWhile(this, r => r.timeBeforeStart > 0, () =>
			{
				this.RestartCoroutine(C_UpdateResultPositions);
				this.RestartCoroutine(C_UpdateLocalPlayersRidePecent);
				OnStartRide();
				CommonUtils.SafeInvoke(rideStart);
			});
		}

		protected virtual void OnStartRide()
		{
		}

		#region Управление игроками в гонке

		/// <summary>
		/// A finished player is left where they are.
		/// </summary>
		public void CompleteSpawn(Bike bike, IRidePlayer player)
		{
		    if (player.stateData.finished)
		    {
		        return;
		    }
		    var spawnPlayer = GetSpawnPlayer(player);

			Vector3 worldPoint;
		    // Uses the checkpoint spawn point when no leader qualifies or during the countdown.
		    // Otherwise it takes the player's own lane at the leader's height and Z, casts down up
		    // to 100 units, and places the bike 5 units above any ground hit.
		    if (spawnPlayer == null || !isRideStarted || timeBeforeStart > 0)
		    {
				worldPoint = GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId);
            }
            else
            {
				var p = spawnPlayer.unit.bike.transform.position;
				worldPoint = CalculatePoint(player.stateData.wayIndex, p.y, p.z);
				RaycastHit hit;
				if (Physics.Raycast(worldPoint, Vector3.down, out hit, 100f))
				{
					worldPoint.y = hit.point.y + 5f;
				}
            }

            var bikeSize = bike.GetComponent<BikeSize>();
            // Moves the bike back by the front wheel offset, so the front wheel rather than the
            // bike origin lands on the point.
            worldPoint.z -= bikeSize.frontWheelPoint.z;
            
			bike.transform.position = worldPoint;
		}

        protected virtual IEnumerable<IRidePlayer> GetCameraPlayers()
        {
            yield return localPlayer;
        }

        private IRidePlayer GetSpawnPlayer(IRidePlayer player)
        {
            if (!_useOtherPlayersSpawnPoints)
            {
                return null;
            }

            // Candidates are other players who are alive, not finished, have a bike, and are below
            // _maxPlayerProgressForSpawn. The one with the highest stored rideProgress wins, or
            // null when there is none.
            return ArrayUtils.Except(players, player)
                            .Where(p => !p.stateData.dead && !p.stateData.finished)
                            .Where(p => p.unit.bike != null)
                            .Where(p => GetRideProgress(p) < _maxPlayerProgressForSpawn)
                            .MaxElementOrDefault(p => p.stateData.rideProgress);
        }

        /// <summary>
        /// Only the ragdoll's X moves, onto the player's lane; Y and Z stay where the crash left
        /// it.
        /// </summary>
        public void CompleteSpawn(RiderRagdoll riderRagdoll, IRidePlayer player)
        {            
            var rider = riderRagdoll.GetComponent<Rider>();
            var point = GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId);
            rider.transform.position = MathUtils.X(rider.transform.position, point.x);

            GameObjectUtils.SetChildrenLayer(riderRagdoll.gameObject, Layer.IgnorePlayer, false);
            if (player.unit.bike != null)
            {
                GameObjectUtils.SetChildrenLayer(player.unit.bike.gameObject, Layer.IgnorePlayer, false);
            }
        }

        /// <summary>
        /// The unit is recreated and dead is cleared before placement, because CompleteSpawn reads
        /// the new bike.
        /// </summary>
        protected void SpawnPlayer(IRidePlayer player)
        {
            player.unit.RecreateUnit();
            player.stateData.dead = false;
			CompleteSpawn(player.unit.bike, player);
            CommonUtils.SafeInvoke(playerBikeCreated, player);
            CommonUtils.SafeInvoke(playerRiderCreated, player);
			CommonUtils.SafeInvoke(playerRespawn, player);
            if (RidePlayerUtils.IsLocalPlayer(player))
            {
                CommonUtils.SafeInvoke(localPlayerRespawn);
            }
        }

		/// <summary>
		/// Coroutine - обновляет прогресс игроков и их пройденные чекпоинты, пока все не финишируют
		/// </summary>
		private IEnumerator C_UpdateLocalPlayersRidePecent()
		{
			// Runs every frame. Progress is stored even for dead players, but checkpoints are
			// updated only for riders that are alive.
			while (!allPlayersFinished)
			{
				for (var i = 0; i < players.Count; i++)
				{
					var p = players[i];
					//Обновление ride-процеса
					var progress = GetRideProgress(p);
					p.stateData.rideProgress = progress;
					if (p.stateData.dead)
					{
						continue;
					}
					var b = p.unit.bike;
					var pointId = GetRidePointId(b.transform.position.z);
					// A checkpoint only moves forward, and only onto an id that is a multiple of
					// _itemsPerCheckpoint.
					if (pointId % _itemsPerCheckpoint == 0 && pointId > p.stateData.pointId)
					{
						SetLocalPlayerCheckpointId(p, pointId);
					}
				}

				yield return 0;
			}
		}

		/// <summary>
		/// В процентах [0;1]
		/// </summary>
		/// <returns>The ride progress.</returns>
		/// <param name="player">Player.</param>
		public float GetRideProgress(IRidePlayer player)
		{
			// During the countdown everyone is at 0 and finished players are at 1. A dead player
			// is measured at their respawn point. A player without a bike keeps the last stored
			// value.
			if (!isRideStarted || timeBeforeStart > 0)
			{
				return 0f;
			}
			if (player.stateData.finished)
			{
				return 1f;
			}
			if (player.stateData.dead)
			{
				//Вычисление позиции игрока, пока он в раградолле
				return GetRideProgress(GetSpawnPoint(player.stateData.wayIndex, player.stateData.pointId));
			}
			if (player.unit.bike != null)
			{
				//Вычисление позиции игрока
				return GetRideProgress(player.unit.bike.transform.position);
			}
			//Игрок еще не был создан, позиция неопределна
			return player.stateData.rideProgress;
		}

		public float GetRideProgress(Vector3 worldPosition)
		{
            // InverseLerp clamps to [0, 1]: with start Z 0 and end Z 200, Z 50 gives 0.25.
            return Mathf.InverseLerp(_startWorldZ, _endWorldZ, worldPosition.z);
		}

		public float GetRidePosition(IRidePlayer player)
		{
			return GetRidePosition(player.stateData.rideProgress);
		}
		
		public float GetRidePosition(float rideProgress)
		{
            // This is the inverse of the progress mapping, so 0.25 on a 0..200 track gives Z 50.
            return Mathf.Lerp(_startWorldZ, _endWorldZ, rideProgress);
		}

		/// <summary>
		/// Обновление WayPointId игрока - сколько игрок проехал путевых точек.
		/// </summary>
		/// <returns>The ride point identifier.</returns>
		/// <param name="player">Player.</param>
		public int GetRidePointId(IRidePlayer player)
		{
			if (!isRideStarted || timeBeforeStart > 0)
			{
				return 0;
			}
			if (player.stateData.finished)
			{
				// A finished player counts as having passed the last item.
				return _items.Length - 1;
			}
			if (player.stateData.dead)
			{
				//Вычисление позиции игрока, пока он в раградолле
				return player.stateData.pointId;
			}
			if (player.unit.bike != null)
			{
				//Вычисление позиции игрока
				return GetRidePointId(player.unit.bike.transform.position.z);
			}
			//Игрок еще не был создан, позиция неопределна
			return player.stateData.pointId;
		}

		/// <summary>
		/// Обновление WayPointId игрока - сколько игрок проехал путевых точек.
		/// </summary>
		/// <returns>The ride point identifier.</returns>
		/// <param name="position"> Checked position. </param>
		public int GetRidePointId(float position)
		{
			// Returns the index of the last item lying before the position. Items at Z 0, 10 and
			// 20 with position 15 give 1, and a position at or before the first item gives 0.
			var id = 0;
			for (var i = 0; i < _items.Length; i++)
			{
				var item = _items[i];
				if (item.transform.position.z >= position)
				{
					break;
				}
				id = i;
			}
			return id;
		}

		/// <summary>
		/// pointId must be a valid item index. A RideSpawnPoint child overrides the item's start
		/// position.
		/// </summary>
		public Vector3 GetSpawnPoint(int wayId, int pointId)
		{
			var item = _items[pointId];
			var spawn = item.GetComponentInChildren<RideSpawnPoint>();
			var z = (spawn != null) ? spawn.transform.position.z : item.start.z;
			var y = (spawn != null) ? spawn.transform.position.y : item.start.y;
			return CalculatePoint(wayId, y, z);
		}

		private Vector3 CalculatePoint(int wayId, float y, float z)
		{
			// A lane index outside _baseSpawns gives X 0. The point is lifted 0.5 above the given
			// height.
			var rx = _baseSpawns.ElementAtOrDefault(wayId);
			return new Vector3(rx, y + 0.5f, z);
		}

		protected virtual void SetLocalPlayerCheckpointId(IRidePlayer player, int pointId)
		{
			player.stateData.pointId = pointId;
		}

		#endregion

		#region Смерть / Финиш

		public bool PlayerDie(Bike bike)
		{
			var ridePlayer = GetPlayer<IRidePlayer>(bike);
			return ridePlayer != null && PlayerDie(ridePlayer);
		}

		/// <summary>
		/// Локальный игрок разбился.
		/// </summary>
		/// <param name="ridePlayer">Ride player.</param>
		public bool PlayerDie(IRidePlayer ridePlayer)
		{
			// Only local players who are still alive are passed to LocalPlayerDie; the return
			// value says whether that happened.
			if (!ridePlayer.isLocal)
			{
				return false;
			}
			if (ridePlayer.stateData.dead)
			{
				return false;
			}
			LocalPlayerDie(ridePlayer);
			return true;
		}

		/// <summary>
		/// Разбивает байкера и запускает ожидание его респауна.
		/// </summary>
		/// <param name="player">Player.</param>
		public void CrashPlayer(IRidePlayer player, double crashTime)
		{
			// Respawn time is the crash time plus the player's cooldown if positive, otherwise
			// _respawnTime: a crash at 40 with no cooldown and a 3 s respawn gives 43. Finished
			// players are not respawned.
			player.stateData.dead = true;
			player.unit.Crash();
            CompleteSpawn(player.unit.riderRagdoll, player);
			CommonUtils.SafeInvoke(playerRagdollCreated, player);
            CommonUtils.SafeInvoke(playerDie, player);
            if (RidePlayerUtils.IsLocalPlayer(player))
            {
                CommonUtils.SafeInvoke(localPlayerDie);
            }

			if (!player.stateData.finished)
			{
				StartCoroutine(C_WaitPlayerRespawn(player, crashTime + (player.stateData.respawnCooldown > 0f ? player.stateData.respawnCooldown : _respawnTime)));
			}
		}

		private IEnumerator C_WaitPlayerRespawn(IRidePlayer player, double spawnTime)
		{
			// Polls the ride timer each frame rather than waiting a fixed delay.
			while (timer < spawnTime)
			{
				yield return 0;
			}
            SpawnPlayer(player);
		}

		public bool Finish(Bike bike)
		{
			var ridePlayer = GetPlayer(bike);
			// Dead or unknown bikes cannot finish.
			if (ridePlayer == null || ridePlayer.stateData.dead)
			{
				return false;
			}
			return RidePlayerFinished(ridePlayer);
		}

		protected virtual bool RidePlayerFinished(IRidePlayer ridePlayer)
		{
			if (ridePlayer.isLocal && !ridePlayer.stateData.finished)
			{
				Debug.Log("Finish: " + ridePlayer.playerId);
				LocalPlayerFinished(ridePlayer);
				return true;
			}
			return false;
		}

		public void PlayerFinished(IRidePlayer player, double finishTime)
		{
			player.stateData.finished = true;
			// Excludes the countdown: start 100, wait 5 and finish 160 store 55.
			player.stateData.rideTime = (float) (finishTime - _rideStartedTime - _waitStartTime);
			UpdatePlayersResultPosition();

            CommonUtils.SafeInvoke(playerFinished, player);
			// A local finish ends the ride at once. A non-local finish starts the grace period
			// only if none is running, the ride is not finished, and the grace period is enabled.
			if (RidePlayerUtils.IsLocalPlayer(player))
            {
                CommonUtils.SafeInvoke(localPlayerFinished);
                FinishRide();
            }
            else if (!isRideFinished && _rideFinishedTime < 0 && _waitFinishTime >= 0)
            {
                // This works out to the player's finishTime, so a late report still measures the
                // grace period from the actual finish.
                _rideFinishedTime = timer - (rideTime - player.stateData.rideTime);
                CommonUtils.SafeInvoke(ridePreFinish);
                // The wait ends early if the ride finishes another way; the inner check then keeps
                // FinishRide from running twice.
                MonoBehaviourUtils.WaitWhile(this, r => r.timeBeforeFinish > 0 && !r.isRideFinished, () =>
                {
                    if (!isRideFinished)
                    {
                        FinishRide();
                    }
                });
            }
		}

		/// <summary>
		/// Finished players rank before unfinished ones. Two finished players compare by rideTime
		/// ascending, and two unfinished ones by progress descending. Equal progress keeps the
		/// previous position, so 0.4 ranks above 0.3 and two riders at 0.4 keep their earlier
		/// order.
		/// </summary>
		private int ComparePlayersResultPosition(IRidePlayer p1, IRidePlayer p2)
		{
			var s1 = p1.stateData;
			var s2 = p2.stateData;
			var allFinished = s1.finished || s2.finished;
			if (s1.finished == s2.finished)
			{
				if (allFinished)
				{
					return s1.rideTime.CompareTo(s2.rideTime);
				}
				if (s1.rideProgress == s2.rideProgress)
				{
					return s1.rideResultPosition.CompareTo(s2.rideResultPosition);
				}
				return -s1.rideProgress.CompareTo(s2.rideProgress);
			}
			return s1.finished ? -1 : 1;
		}

		private IEnumerator C_UpdateResultPositions()
		{
			while (!allPlayersFinished)
			{
				UpdatePlayersResultPosition();
				// Re-sorts every half second, then once more after everyone has finished.
				yield return new WaitForSeconds(0.5f);
			}
			UpdatePlayersResultPosition();
		}

		protected void UpdatePlayersResultPosition()
		{
			_playersByPosition.Sort(ComparePlayersResultPosition);
			for (var i = 0; i < _playersByPosition.Count; i++)
			{
				var p = _playersByPosition[i];
				// Positions are 1-based in sorted order.
				p.stateData.rideResultPosition = i + 1;
			}
		}

		public void FinishRide()
		{
			// Finishing is one-way until ClearRideState resets the flag.
			if (isRideFinished)
			{
				Debug.LogWarning("Ride already finished");
				return;
			}
			UpdatePlayersResultPosition();
			isRideFinished = true;
            CommonUtils.SafeInvoke(rideFinish);
		}

        #endregion

        public void Exit()
        {
            Exit(null);
        }

        public void Exit(RideExitTargetInfo exitTarget)
        {
            // Quitting happens once: rideQuit and OnExit do not run again.
            if (isRideQuited)
            {
                Debug.LogWarning("Already quited");
				return;
            }
            isRideQuited = true;
            CommonUtils.SafeInvoke(rideQuit);
            OnExit(exitTarget);
        }

        protected virtual void OnExit(RideExitTargetInfo exitTarget)
        {
            LoadPrevScene(exitTarget);
        }

        public virtual void Restart()
        {
        }

		#region Генерация Bike/Rider-данных

		public static BikeData GenerateBikeData(float bikeProgress, float partsProgress)
		{
			return GenerateBikeData(BikeInfoUtils.sortedBikes, bikeProgress, partsProgress);
		}

		public static BikeData GenerateBikeData(IEnumerable<BikeInfo> bikes, float bikeProgress, float partsProgress)
		{
			// Bikes are ordered by absolute price before bikeProgress selects one. The style is
			// random. For each part type, that bike's parts, sorted by name, are chosen with
			// partsProgress shifted randomly by up to 0.2 either way.
			var bikeInfo = bikes.ToArraySorted(b => b.GetAbsolutePrice()).GetElement(bikeProgress);
			var styleInfo = bikeInfo.GetStyles().ToRandomQueue().Peek();
			var partsInfo = DB.GetItems<BikePartTypeInfo>().Select(t =>
					DB.GetItems<BikePartInfo>().Where(p => p.bike == bikeInfo && p.type == t)
						.ToArraySorted(p => p.name)
						.GetElement(partsProgress + UnityEngine.Random.Range(-0.2f, 0.2f)));
			return new BikeData(bikeInfo, styleInfo, partsInfo);
		}

		public static RiderData GenerateRiderData(float suitProgress, float partsProgress)
		{
			// Suit choice is shifted randomly by up to 0.3 around suitProgress.
			var sp = suitProgress + UnityEngine.Random.Range(-0.3f, 0.3f);
			var suitInfo = RiderSuitInfoUtils.sortedSuits.ToArray().GetElement(sp);
			return new RiderData(suitInfo);
		}

        #endregion

        /// <summary>
        /// -1 marks a player with no ride time and no result position yet.
        /// </summary>
        protected static void ResetPlayer(IRidePlayer player)
		{
			player.stateData.pointId = 0;
			player.stateData.dead = false;
			player.stateData.finished = false;
			player.stateData.rideTime = -1;
            player.stateData.rideProgress = 0;
            player.stateData.rideResultPosition = -1;
		}

        /// <summary>
        /// Destroys existing units before the list is rebuilt from GetAllPlayers. playerRideId
        /// numbers players 1, 2, 3 in playerId order, independent of list order.
        /// </summary>
        protected void CreateUnits()
        {
            foreach (var p in _players)
            {
                if (p.unit.IsAlive())
                {
                    Destroy(p.unit.gameObject);
                }
            }
            _players.SetItems(GetAllPlayers());
            var sortedPlayers = _players.ToArraySorted(p => p.playerId);
            for (var j = 0; j < sortedPlayers.Length; j++)
            {
                sortedPlayers[j].stateData.playerRideId = j + 1;
            }
            _localPlayer = _players.FirstOrDefault(RidePlayerUtils.IsLocalPlayer);
            _playersByPosition.SetItems(_players);

			var i = 0;
			foreach (var player in players)
			{
				var unit = ComponentUtils.Instantiate<RideUnit>(DBUtils.LoadPrefab<RideUnit>(unitInfo), 
					u =>
					{
						u.ridePlayer = player;
						player.unit = u;
					});
				unit.transform.ResetPRS(transform);
				// The local player gets lane 0 and the others get lanes 1, 2 and so on in list
				// order; a local player plus two others gives 0, 1 and 2.
				player.stateData.wayIndex = RidePlayerUtils.IsLocalPlayer(player) ? 0 : ++i;
			}

            UpdatePlayersResultPosition();
            // Camera players come from GetCameraPlayers, which by default yields only the local
            // player.
            _rideCameraModule.SetPlayers(this.GetCameraPlayers().ToArray());
            CommonUtils.SafeInvoke(unitsCreated);
        }

        protected void InitUnits()
        {
            foreach (var player in players)
            {
                player.unit.Init(player.playerData.bikeData, player.playerData.riderData);
            }
            CommonUtils.SafeInvoke(unitsInited);
        }

	    protected void PlayersChanged()
	    {
            CommonUtils.SafeInvoke(playersChanged);
	    }

        #region Scene load / exit

        private void LoadPrevScene(RideExitTargetInfo exitTarget)
		{
			// Nothing loads when there is no previous scene.
			var sceneInfo = (GameSceneInfo) Scenes.instance.prevScene;
			if (sceneInfo != null)
			{
			    // Before hiding, the loading popup is shown; when the scene is ready, the exit
			    // target runs and then the popup hides.
			    Scenes.instance.LoadPrevScene(C_ScenePreHide(sceneInfo), null, C_ScenePreReady(sceneInfo, exitTarget));
			}
		}

		protected Coroutine ShowLoadingScreen(GameSceneInfo sceneInfo)
		{
			return GUIPopups.instance.Show(sceneInfo.loadingPopup);
		}

		protected Coroutine HideLoadingScreen(GameSceneInfo sceneInfo)
		{
			return GUIPopups.instance.Hide(sceneInfo.loadingPopup);
		}

		protected Coroutine InvokeExitTarget(RideExitTargetInfo exitTargetInfo)
		{
			// Returning null makes the caller's yield wait one frame before hiding the loading
			// screen.
			if (exitTargetInfo != null)
			{
				var exitTarget = DBPrefabs.Get<RideExitTarget>(exitTargetInfo);
				return exitTarget.Invoke();
			}
			return null;
		}

        protected virtual IEnumerator C_ScenePreHide(GameSceneInfo sceneInfo)
		{
			yield return ShowLoadingScreen(sceneInfo);
		}

		protected virtual IEnumerator C_ScenePreReady(GameSceneInfo sceneInfo, RideExitTargetInfo exitTarget)
		{
            yield return InvokeExitTarget(exitTarget);
			yield return HideLoadingScreen(sceneInfo);
		}
		#endregion

		/// <summary>
		/// Returns null with a warning when no ride exists. A type not found is cached as null, so
		/// later calls skip the search until InitModules clears the cache.
		/// </summary>
		public static T GetModule<T>() where T : Component
		{
			var ride = instance;
			if (ride == null)
			{
				Debug.LogWarning("No ride");
				return null;
			}
			Component c;
			if (!ride._modulesCache.TryGetValue(typeof(T), out c))
			{
				c = ride.GetComponentInChildren<T>();
				ride._modulesCache.Add(typeof(T), c);
			}
			return (T) c;
		}
	}
}
