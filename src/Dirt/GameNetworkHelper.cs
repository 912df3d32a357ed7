/*
 * Manages the game's one connection to the Photon network through a single global instance, so
 * that connects, disconnects and a best-region probe never overlap. CheckConnection and
 * CheckDisconnection each start at most one coroutine and return a coroutine that waits on the
 * shared _connecting or _disconnecting flag, so every caller can yield on the same attempt.
 * C_Connect first waits for any disconnect still running, then connects to the region named in
 * Profile. Awake starts the region probe: it clears the stored best region, connects without
 * naming a region, disconnects again through CheckDisconnection and then raises bestRegionChecked.
 */
using System;
using System.Collections;
using Vellatix.Json;
using Vellatix.Photon;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GameNetworkHelper : MonoBehaviour, IDebuggable
    {
        [SerializeField] private DebugSettings _debugSettings;

        /// <summary>
        /// True from the start of C_Connect until it ends or CheckDisconnection stops it;
        /// CheckConnection reads it so that it never starts a second connect, and waiting callers
        /// poll it.
        /// </summary>
        private bool _connecting;
        /// <summary>
        /// Set to true at the start of each attempt and to false when the Photon connect reports
        /// failure; it is only logged.
        /// </summary>
        private bool _connectResult;

        /// <summary>
        /// True while C_Disconnect runs; CheckDisconnection and C_Connect wait on it.
        /// </summary>
        private bool _disconnecting;

        private GameNetwork _gameNetwork;

        private static GameNetworkHelper _instance;

        /// <summary>
        /// True while C_CheckBestRegion runs, so a second CheckBestRegion call waits on that probe
        /// instead of starting another.
        /// </summary>
        private bool _checkBestRegion;
        /// <summary>
        /// Set after a probe when the stored region is no longer none; while it is set,
        /// CheckBestRegion does not probe again until ResetBestRegion clears it.
        /// </summary>
        private bool _hasBestRegion;

        public bool networkReady
        {
            get { return _gameNetwork.photonConnectedAndReady; }
        }

        public CloudRegionCode bestRegionCode
        {
            get { return PhotonHandler.BestRegionCodeInPreferences; }
            set { PhotonHandler.BestRegionCodeInPreferences = value; }
        }

        public DebugSettings debugSettings
        {
            get { return _debugSettings; }
        }

        public static GameNetworkHelper instance
        {
            get { return _instance; }
        }

        public static event Action bestRegionChecked;

        private void Awake()
        {
            MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance);
            _gameNetwork = GameNetwork.instance;
            // The region probe starts as soon as the helper wakes.
            ResetBestRegion();
        }

        public Coroutine CheckConnection()
        {
            // Returning null lets a caller yield on the result and go on at the next frame when
            // Photon is already ready.
            if (_gameNetwork.photonConnectedAndReady)
                return null;

            if (!_connecting)
                MonoBehaviourUtils.StartCoroutine(this, C_Connect);

            // Callers that arrive during a running connect get a new waiter on the same flag, so
            // all of them resume when that single attempt ends.
            return MonoBehaviourUtils.WaitWhile(this, h => _connecting);
        }

        private IEnumerator C_Connect()
        {
            _connecting = true;
            _connectResult = true;

            this.Log("Wait disconnection");
            // A connect asked for during a disconnect must not start until that disconnect has
            // finished.
            while (_disconnecting)
                yield return 0;

            if (_connectResult)
            {
                this.Log("Start connecting to photon network");
                yield return MonoBehaviourUtils.StartCoroutine(this, C_ConnectPhotonNetwork);
            }

            this.Log("Finish connecting: " + _connectResult);
            _connecting = false;

            _disconnecting = false;
        }

        private IEnumerator C_ConnectPhotonNetwork()
        {
            // The Photon user name is the server id from ServerProfile, set before each connect.
            _gameNetwork.userName = GetUserName();

            this.Log("Wait for connecting/disconnecting");
            // Photon cannot take a new connect while a connect or disconnect is still in progress,
            // so this polls once per frame until both are idle.
            while (_gameNetwork.Connecting() || _gameNetwork.Disconnecting())
                yield return 0;

            this.Log("Connect to photon server");

            if (!_gameNetwork.photonConnected)
            {
                bool networkResult = false;
                bool ready = false;

                var regionCode = Profile.instance.regionCode;
                // The region is stored in Profile as an enum member name and parsed back into a
                // CloudRegionCode.
                var region = EnumUtils.EnumFromName<CloudRegionCode>(regionCode);

                _gameNetwork.Connect(region, r =>
                {
                    ready = true;
                    networkResult = r;
                });

                // The callback sets ready, so this loop polls one frame at a time until Photon
                // answers.
                while (!ready)
                    yield return 0;

                if (!networkResult)
                {
                    this.LogError("Can't connect to photon");
                    _connectResult = false;
                    yield break;
                }

                this.Log("Connected to photon: " + networkResult);
            }
        }

        public Coroutine CheckDisconnection()
        {
            if (!_gameNetwork.photonConnected)
                return null;

            // A disconnect already running is joined, not started again.
            if (_disconnecting)
                return MonoBehaviourUtils.WaitWhile(this, h => h._disconnecting);

            // Stopping C_Connect leaves _connecting set, so it is cleared here; a connect asked for
            // while the disconnect runs waits for it in C_Connect.
            MonoBehaviourUtils.StopCoroutine(this, C_Connect);
            _connecting = false;
            return MonoBehaviourUtils.StartCoroutine(this, C_Disconnect);
        }

        private IEnumerator C_Disconnect()
        {
            _disconnecting = true;

            this.Log("Start disconnecting from photon network");
            yield return MonoBehaviourUtils.StartCoroutine(this, C_DisconnectPhotonNetwork);

            this.Log("Finish disconnecting");
            _disconnecting = false;
        }

        private IEnumerator C_DisconnectPhotonNetwork()
        {
            // Same idle wait as on connect, so that Disconnect is never issued during a
            // transition.
            while (_gameNetwork.Connecting() || _gameNetwork.Disconnecting())
                yield return 0;

            // If the connection has already dropped by now, the coroutine ends without calling
            // Disconnect.
            if (_gameNetwork.photonConnected)
            {
                bool ready = false;
                _gameNetwork.Disconnect(r =>
                {
                    ready = true;
                    this.Log("Disconnected from photon: " + r);
                });

                while (!ready)
                    yield return 0;
            }
        }

        public void ResetBestRegion()
        {
            _hasBestRegion = false;
            // Clearing the flag and calling CheckBestRegion starts a fresh probe unless one is
            // already running.
            CheckBestRegion();
        }

        public Coroutine CheckBestRegion()
        {
            if (!_checkBestRegion && !_hasBestRegion)
                StartCoroutine(C_CheckBestRegion());

            return
                MonoBehaviourUtils.WaitWhile(this, i => i._checkBestRegion);
        }

        private IEnumerator C_CheckBestRegion()
        {
            // Setting the code to none first lets the end of the probe tell whether connecting
            // stored a new region.
            bestRegionCode = CloudRegionCode.none;
            float startTime = Time.realtimeSinceStartup;

            _checkBestRegion = true;

            Debug.Log("Start check best region");
            bool wait = true;
            bool connected = false;

            // This Connect overload takes no region.
            _gameNetwork.Connect(r =>
            {
                connected = r;
                wait = false;
            });

            while (wait)
                yield return 0;

            if (!connected)
                Debug.LogWarning("Cant connect to photon");

            // The probe connection is closed through CheckDisconnection, so it is ordered with
            // other disconnects and also stops any C_Connect that is running.
            if (connected)
                yield return CheckDisconnection();

            Debug.Log("Check time: " + (Time.realtimeSinceStartup - startTime));
            _hasBestRegion = bestRegionCode != CloudRegionCode.none;
            _checkBestRegion = false;

            // Raised whether or not a region was found; listeners can read bestRegionCode to tell.
            CommonUtils.SafeInvoke(bestRegionChecked);
        }

        public string GetUserName()
        {
            var serverProfile = AppModules.GetInstance<ServerProfile>();
            return serverProfile.serverId;
        }
    }
}
