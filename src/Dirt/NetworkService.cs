/*
 * Sends and receives named custom events over Photon and keeps the network clock for a ride. Each
 * event is keyed by the name of its handler method, stamped with eventName, sendedAt and senderId,
 * sent as JSON by RPC to the other players when in a room, and also delivered locally, so
 * receivers on the sending client get it too. JoinRoom waits for the network, joins or creates a
 * hidden room, waits for the expected players, then syncs _timer to Photon's server time, falling
 * back to local time. With localMode set, all networking is skipped and networkTime is Unity's
 * Time.time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Vellatix.Json;
using Vellatix.Photon;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class NetworkService : MonoBehaviour
    {
        /// <summary>
        /// Static so the static send path uses the form set by the last instance that woke;
        /// receivers are registered under both forms, so either form finds them.
        /// </summary>
        private static bool _useFullEventName;

        public PhotonView photonView;
        /// <summary>
        /// Given to the PhotonView in Awake so that the RPC addresses a view with the same id on
        /// every client.
        /// </summary>
        public int photonViewId = 600;
        /// <summary>
        /// Real-time seconds that C_SyncNetworkTime keeps trying for Photon's server time before it
        /// falls back to the local clock.
        /// </summary>
        public float syncTimeMaxLength = 1.5f;
        public bool localMode;
        public bool useFullEventName;

        private readonly SyncDateTimer _timer = new SyncDateTimer(SyncTime.GetLocalTime);

        public double networkTime
        {
            get { return localMode ? Time.time : _timer.timer; }
        }

        private void Awake()
        {
            photonView = GetComponent<PhotonView>();
            photonView.viewID = photonViewId;
            _useFullEventName = useFullEventName;
        }

        #region Custom events

        /// <summary>
        /// Shared by all instances and keyed by event name; the static add and remove methods fill
        /// it.
        /// </summary>
        private static readonly EventsMap<string, NetworkEventData> _customEvents =
            new EventsMap<string, NetworkEventData>();

        public void SendCustomEvent(Action<NetworkEventData> action, int senderId)
        {
            SendCustomEvent(GetActionKey(action, _useFullEventName), senderId, new Hash());
        }

        public void SendCustomEvent(Action<NetworkEventData> action, int senderId,
            IDictionary<string, object> data)
        {
            SendCustomEvent(GetActionKey(action, _useFullEventName), senderId, data);
        }

        private void SendCustomEvent(string eventName, int senderId,
            IDictionary<string, object> data)
        {
            if (data == null)
                data = new Hash();

            // A dictionary that is not a Hash is wrapped in a new Hash so the stamps can be set
            // and the whole serialized with ToString; a Hash passed in gets the stamps written
            // into it.
            data = data as Hash ?? new Hash(data);

            data.Set("eventName", eventName);
            data.Set("sendedAt", networkTime);
            data.Set("senderId", senderId);

            // The RPC goes only to other players, and the local call below delivers the event
            // here, so outside a room local receivers still get it.
            if (PhotonNetwork.inRoom)
                PhotonUtils.RPC<string>(photonView, OnCustomEvent, PhotonTargets.Others, data.ToString());

            GotCustomEvent(data);
        }

        [PunRPC]
        protected void OnCustomEvent(string json)
        {
            var data = Hash.FromString(json);
            GotCustomEvent(data);
        }

        private void GotCustomEvent(IDictionary<string, object> data)
        {
            // sendedAt and receivedAt both come from networkTime, so their difference is the
            // delivery delay once the clocks are synced.
            var eventData = new NetworkEventData
            {
                name = data.GetString("eventName"),
                sendedAt = data.GetDouble("sendedAt"),
                senderId = data.GetInt32("senderId"),
                data = data,
                receivedAt = networkTime
            };

            _customEvents.Invoke(eventData.name, eventData);
        }

        #endregion

        #region Connect

        public Coroutine ConnectToNetwork()
        {
            if (localMode)
                return null;

            return GameNetworkHelper.instance.CheckConnection();
        }

        public Coroutine DisconnectFromNetwork()
        {
            if (localMode)
                return null;

            // A pending room join is stopped first, so it does not keep running against a
            // connection that is being closed.
            MonoBehaviourUtils.StopCoroutine<RoomData>(this, C_JointNetworkRoom);
            return GameNetworkHelper.instance.CheckDisconnection();
        }

        public Coroutine JoinRoom(RoomData roomData)
        {
            if (localMode) return null;

            return MonoBehaviourUtils.StartCoroutine(this, C_JointNetworkRoom, roomData);
        }

        private IEnumerator C_WaitForNetwork(float maxTime)
        {
            float endTime = Time.realtimeSinceStartup + maxTime;

            // Returns as soon as Photon is ready, or once maxTime real-time seconds have passed.
            while (!PhotonNetwork.connectedAndReady && Time.realtimeSinceStartup < endTime)
                yield return 0;
        }

        private IEnumerator C_JointNetworkRoom(RoomData roomData)
        {
            yield return StartCoroutine(C_WaitForNetwork(3));

            // After three seconds without a ready network, the clock syncs to local time and no
            // room is joined.
            if (!PhotonNetwork.connectedAndReady)
            {
                Debug.LogWarning("Sync with local time");
                _timer.Sync(DateTime.Now);
                yield break;
            }

            Debug.Log("Try join or create photon room");

            var gameNetwork = GameNetwork.instance;

            var levelInfo = roomData.levelEntry.info;
            var module = levelInfo.GetModule();

            var roomInfo = module.roomInfo;

            // The room carries its type id under "RID" and is not visible, so players reach it
            // only through roomId.
            var roomProperties = new ExitGames.Client.Photon.Hashtable {{"RID", roomInfo.roomTypeId}};
            var roomOptions = new RoomOptions
            {
                customRoomProperties = roomProperties,
                isOpen = true,
                isVisible = false,
                maxPlayers = (byte) roomInfo.maxPlayers
            };

            // Players who are not the master wait one second, so the master is likely to create
            // the room first.
            if (roomData.masterId != gameNetwork.userName)
            {
                Debug.Log("Delay for master client");
                yield return new WaitForSeconds(1);
            }

            bool wait = true;

            Debug.Log("Start join or create room");
            // The loop below waits only if JoinOrCreate returned true and its callback has not yet
            // cleared the flag.
            wait = gameNetwork.JoinOrCreate(roomData.roomId, roomOptions, r => { wait = false; });

            while (wait)
                yield return 0;

            yield return null;

            var rideRoom = GameRoom.instance;

            if (rideRoom != null)
                Debug.Log("Is master client: " + rideRoom.isMaster);


            Debug.Log("Wait for other users");

            var usersCount = roomData.users.Length;
            var waitUsersTime = roomData.waitUsersTime;

            // Waits until the room holds every expected user, or until waitUsersTime seconds have
            // passed since createdAt; nothing is waited for when there is no room.
            while (rideRoom != null && rideRoom.playersCount < usersCount &&
                   SyncTime.GetElapsedSeconds(roomData.createdAt) < waitUsersTime)
                yield return 0;

            // The master closes the room after the wait, so no more players can join it.
            if (rideRoom != null && rideRoom.isMaster)
                rideRoom.photonRoom.open = false;


            Debug.Log("Join or create finished: " + (rideRoom != null));

            Debug.Log("Start sync timer on frame " + Time.frameCount);
            yield return MonoBehaviourUtils.RestartCoroutine(this, C_SyncNetworkTime);
            Debug.Log("Timer synced on frame " + Time.frameCount);
        }

        private IEnumerator C_SyncNetworkTime()
        {
            bool synced = false;

            float maxWaitTime = Time.realtimeSinceStartup + syncTimeMaxLength;

            // Polls once per frame while in a room, for at most syncTimeMaxLength seconds.
            while (GameNetwork.instance.inRoom && !synced && Time.realtimeSinceStartup < maxWaitTime)
            {
                // A value of 0 means the server time is not known yet.
                uint roomSyncTime = (uint) PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds;

                if (roomSyncTime != 0)
                {
                    // Milliseconds become ticks: 5000 ms times 10,000 ticks per millisecond gives
                    // 50,000,000 ticks, five seconds after DateTime's zero point; the uint times
                    // long product is a long, so it does not overflow.
                    var netTime = new DateTime(roomSyncTime * TimeSpan.TicksPerMillisecond);
                    _timer.Sync(netTime);
                    synced = true;
                }

                yield return 0;
            }

            // When no server time arrives, the clock falls back to local time and the client
            // leaves the network.
            if (!synced)
            {
                Debug.LogWarning("Cant sync time with photon network");
                _timer.Sync(DateTime.Now);
                yield return GameNetworkHelper.instance.CheckDisconnection();
            }
        }

        private static string GetActionKey(Action<NetworkEventData> action, bool useFullEventName)
        {
            MethodInfo method = action.Method;
            return
                useFullEventName
                    ? method.DeclaringType.Name + "@" + method.Name
                    : method.Name;
        }

        /// <summary>
        /// A receiver is kept under both names, as an instance's Awake may change the name form
        /// after it is added.
        /// </summary>
        public static void AddEventReceiver(Action<NetworkEventData> action)
        {
            _customEvents.AddReceiver(GetActionKey(action, false), action);
            _customEvents.AddReceiver(GetActionKey(action, true), action);
        }

        public static void RemoveEventReceiver(Action<NetworkEventData> action)
        {
            _customEvents.RemoveReceiver(GetActionKey(action, false), action);
            _customEvents.RemoveReceiver(GetActionKey(action, true), action);
        }

        #endregion
    }
}
