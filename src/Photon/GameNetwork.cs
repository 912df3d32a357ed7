/*
 * Wraps PUN's static PhotonNetwork API in one scene component that connects, disconnects, and
 * joins, creates or leaves rooms, each behind a guard and with a completion callback. Every
 * request method first runs a Check...Error method, which returns the first reason the request
 * can't start, or null. CheckError turns that reason into a bool and can log it. A request that
 * starts stores its callback in one of six AsyncFunc<bool> fields and then calls PhotonNetwork.
 * The PUN message handlers near the end finish the matching field with true or false and raise the
 * static events. The room guards refuse any new room request while another one is pending, so at
 * most one room operation runs at a time.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Photon
{
  public class GameNetwork : MonoBehaviour
  {
    /// <summary>
    /// Start events are raised after the PhotonNetwork request has been issued, even when PUN
    /// refused it at once and its callback already got false; of the two JoinRoom overloads, only
    /// the name-based one raises startJoinRoom.
    /// </summary>
    public static event Action startCreateOrJoinRoom;
    public static event Action startCreateRoom;
    public static event Action startJoinRoom;
    public static event Action startLeaveRoom;

    /// <summary>
    /// Raised from the PUN handlers below. preJoinRoom fires before the GameRoom object is created
    /// and preLeftRoom before it is destroyed; joinRoom and leftRoom fire after.
    /// </summary>
    public static event Action preJoinRoom;
    public static event Action joinRoom;
    public static event Action preLeftRoom;
    public static event Action leftRoom;
    public static event Action joinRoomFailed;

    public static event Action joinLobby;
    public static event Action leftLobby;

    /// <summary>
    /// disconnectedPhoton is raised both for a failed connection attempt and for a disconnect.
    /// </summary>
    public static event Action connectedPhoton;
    public static event Action disconnectedPhoton;

    public static event Action friendsUpdate;

    private static GameNetwork _instance;

    public static GameNetwork instance { get { return _instance; } }

    /// <summary>
    /// Passed as the game version to both Connect overloads; PUN only matches players that use the
    /// same version.
    /// </summary>
    [SerializeField]
    private string _appVersion = "1.0";
    /// <summary>
    /// Copied to PhotonNetwork in Start only, so later changes in the inspector have no effect
    /// until the next Start.
    /// </summary>
    [SerializeField]
    private int _sendRate = 4;
    [SerializeField]
    private int _sendRateOnSerialize = 4;
    [SerializeField]
    private bool _connectToPhotonOnStart = true;

    /// <summary>
    /// One pending-operation slot per request type. Start stores the caller's callback and Finish
    /// delivers the result. The executed flag is what the Check...Error guards read to refuse
    /// overlapping requests, and the handlers read it so they only finish a request that is
    /// pending.
    /// </summary>
    private AsyncFunc<bool> _connectAsync = new AsyncFunc<bool>();
    private AsyncFunc<bool> _disconnectAsync = new AsyncFunc<bool>();
    private AsyncFunc<bool> _joinRoomAsync = new AsyncFunc<bool>();
    private AsyncFunc<bool> _joinOrCreateRoomAsync = new AsyncFunc<bool>();
    private AsyncFunc<bool> _createRoomAsync = new AsyncFunc<bool>();
    private AsyncFunc<bool> _leftRoomAsync = new AsyncFunc<bool>();

    public string userName
    {
      get
      {
        return PhotonNetwork.playerName;
      }
      set
      {
        PhotonNetwork.playerName = value;
      }
    }

    public bool inRoom
    {
      get
      {
        return PhotonNetwork.inRoom;
      }
    }

    public bool inLobby
    {
      get
      {
        return PhotonNetwork.insideLobby;
      }
    }

    public bool photonConnected
    {
      get
      {
        return PhotonNetwork.connected;
      }
    }

    public bool photonConnectedAndReady
    {
      get
      {
        return PhotonNetwork.connectedAndReady;
      }
    }

    public bool photonConnecting
    {
      get
      {
        return PhotonNetwork.connectionState == ConnectionState.Connecting;
      }
    }

    public bool photonDisconnecting
    {
      get
      {
        return PhotonNetwork.connectionState == ConnectionState.Disconnecting;
      }
    }

    public double time
    {
      get
      {
        return PhotonNetwork.time;
      }
    }

    void Awake()
    {
      // CheckGlobalInstance receives _instance by reference; the ack fallback thread is started
      // only when it returns true.
      if (MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance))
      {
        PhotonHandler.FallbackSendAckThread();
      }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
      // The On... methods below are PUN message callbacks that are looked up by name, so renaming
      // any of them stops it being called.
      PhotonUtils.SetPhotonMessageTargets(gameObject);

      PhotonNetwork.sendRate = _sendRate;
      PhotonNetwork.sendRateOnSerialize = _sendRateOnSerialize;
      // This call goes through the same guard as any caller, so a connection already in progress
      // turns it into a logged refusal.
      if (_connectToPhotonOnStart)
      {
        Connect(r => Debug.Log("Connected to photon on start: " + r));
      }
    }

    /// <summary>
    /// Checks run in order and the first match is returned, so a local pending request is reported
    /// before Photon's own state; null means a connect may start.
    /// </summary>
    public string CheckConnectError()
    {
      if (_connectAsync.executed)
        return "Can't connect: connecting";
      if (_disconnectAsync.executed)
        return "Can't connect: disconnecting";
      if (photonConnected)
        return "Can't connect: already connected";
      if (photonConnecting)
        return "Can't connect: photon connecting";
      if (photonDisconnecting)
        return "Can't connect: photon disconnecting";
      return null;
    }

    public bool CanConnect()
    {
      return CheckError(false, CheckConnectError);
    }

    /// <summary>
    /// True from the moment Connect starts the request until a handler finishes it, or while PUN
    /// itself reports Connecting.
    /// </summary>
    public bool Connecting()
    {
      return _connectAsync.executed || photonConnecting;
    }

    /// <summary>
    /// The return value only says whether the request passed the guard; the outcome comes through
    /// callback. If ConnectUsingSettings refuses at once, callback receives false before this
    /// method returns true.
    /// </summary>
    public bool Connect(Action<bool> callback)
    {
      if (!CheckError(true, CheckConnectError))
        return false;
      _connectAsync.Start(callback);
      if (!PhotonNetwork.ConnectUsingSettings(_appVersion))
      {
        Debug.LogWarning("Cant connect");
        _connectAsync.Finish(false);
      }
      return true;
    }

    /// <summary>
    /// Same flow as the other Connect, but targets the given region and logs no warning on an
    /// immediate refusal.
    /// </summary>
    public bool Connect(CloudRegionCode region, Action<bool> callback)
    {
      if (!CheckError(true, CheckConnectError))
        return false;
      _connectAsync.Start(callback);
      if (!PhotonNetwork.ConnectToRegion(region, _appVersion))
      {
        _connectAsync.Finish(false);
      }
      return true;
    }

    public string CheckDisconnectError()
    {
      if (_connectAsync.executed)
        return "Can't disconnect: connecting";
      if (_disconnectAsync.executed)
        return "Can't disconnect: disconnecting";
      if (!photonConnected)
        return "Can't disconnect: already disconnected";
      if (photonConnecting)
        return "Can't disconnect: photon connecting";
      if (photonDisconnecting)
        return "Can't disconnect: photon disconnecting";
      return null;
    }

    public bool CanDisconnect()
    {
      return CheckError(false, CheckDisconnectError);
    }

    public bool Disconnecting()
    {
      return _disconnectAsync.executed || photonDisconnecting;
    }

    /// <summary>
    /// OnDisconnectedFromPhoton completes this request with true.
    /// </summary>
    public bool Disconnect(Action<bool> callback)
    {
      if (!CheckError(true, CheckDisconnectError))
        return false;
      _disconnectAsync.Start(callback);
      PhotonNetwork.Disconnect();
      return true;
    }

    public IEnumerable<RoomInfo> GetFindedRooms()
    {
      return PhotonNetwork.GetRoomList();
    }

    public string CheckJoinRoomError()
    {
      if (_joinRoomAsync.executed)
        return "Can't join room: room joining";
      if (_createRoomAsync.executed)
        return "Can't join room: room creating";
      if (_joinOrCreateRoomAsync.executed)
        return "Can't join room: room joining or creating";
      if (_leftRoomAsync.executed)
        return "Can't join room: leaving room";
      if (inRoom)
        return "Can't join room: you already in room";
      if (!photonConnected)
        return "Can't join room: you not connected";
      // The detailed client state is appended so the message shows which stage the connected but
      // not-ready client is in.
      if (!photonConnectedAndReady)
        return "Can't join room: " + PhotonNetwork.connectionStateDetailed;
      return null;
    }

    public string CheckJoinRoomError(RoomInfo roomInfo)
    {
      // A full room counts as closed. With playerCount 8 and maxPlayers 8, this returns the closed
      // message before any pending-request or connection check runs.
      if (!roomInfo.open || roomInfo.playerCount >= roomInfo.maxPlayers)
        return "Can't join room: room is closed";
      return CheckJoinRoomError();
    }

    public bool CanJoinRoom()
    {
      return CheckError(false, CheckJoinRoomError);
    }

    public bool CanJoinRoom(RoomInfo roomInfo)
    {
      return CheckError(false, () => CheckJoinRoomError(roomInfo));
    }

    public bool JoiningRoom()
    {
      return _joinRoomAsync.executed || PhotonNetwork.connectionStateDetailed == ClientState.Joining;
    }

    public bool JoinRoom(RoomInfo roomInfo, Action<bool> callback)
    {
      if (!CheckError(true, () => CheckJoinRoomError(roomInfo)))
        return false;
      _joinRoomAsync.Start(callback);
      // Only the room's name is sent; the server makes the final decision, and a refusal arrives
      // through OnPhotonJoinRoomFailed.
      if (!PhotonNetwork.JoinRoom(roomInfo.name))
        _joinRoomAsync.Finish(false);
      return true;
    }

    public bool JoinRoom(string roomName, Action<bool> callback)
    {
      if (!CheckError(true, CheckJoinRoomError))
        return false;
      _joinRoomAsync.Start(callback);
      if (!PhotonNetwork.JoinRoom(roomName))
        _joinRoomAsync.Finish(false);
      CommonUtils.SafeInvoke(startJoinRoom);
      return true;
    }

    public string CheckCreateRoomError()
    {
      if (_joinRoomAsync.executed)
        return "Can't create room: room joining";
      if (_createRoomAsync.executed)
        return "Can't create room: room creating";
      if (_joinOrCreateRoomAsync.executed)
        return "Can't create room: room joining or creating";
      if (_leftRoomAsync.executed)
        return "Can't create room: leaving room";
      if (inRoom)
        return "Can't create room: you already in room";
      if (!photonConnected)
        return "Can't create room: you not connected";
      if (!photonConnectedAndReady)
        return "Can't create room: " + PhotonNetwork.connectionStateDetailed;
      return null;
    }

    public bool CanCreateRoom()
    {
      return CheckError(false, CheckCreateRoomError);
    }

    public bool CreatingRoom()
    {
      // Both this method and JoiningRoom treat ClientState.Joining as in progress, so this is also
      // true during a plain join.
      return _createRoomAsync.executed || PhotonNetwork.connectionStateDetailed == ClientState.Joining;
    }

    public bool CreateRoom(string roomName, RoomOptions roomOptions, Action<bool> callback)
    {
      if (!CheckError(true, CheckCreateRoomError))
        return false;
      _createRoomAsync.Start(callback);
      if (!PhotonNetwork.CreateRoom(roomName, roomOptions, null))
        _createRoomAsync.Finish(false);
      CommonUtils.SafeInvoke(startCreateRoom);
      return true;
    }

    public string CheckJoinOrCreateRoomError()
    {
      if (_joinRoomAsync.executed)
        return "Can't join or create room: room joining";
      if (_createRoomAsync.executed)
        return "Can't join or create room: room creating";
      if (_joinOrCreateRoomAsync.executed)
        return "Can't join or create room: room joining or creating";
      if (_leftRoomAsync.executed)
        return "Can't join or create room: leaving room";
      if (inRoom)
        return "Can't join or create room: you already in room";
      if (!photonConnected)
        return "Can't join or create room: you not connected";
      if (!photonConnectedAndReady)
        return "Can't join or create room: " + PhotonNetwork.connectionStateDetailed;
      return null;
    }

    public bool CanJoinOrCreateRoom()
    {
      return CheckError(false, CheckJoinOrCreateRoomError);
    }

    /// <summary>
    /// Only the local pending flag is checked, not PUN's client state.
    /// </summary>
    public bool JoiningOrCreating()
    {
      return _joinOrCreateRoomAsync.executed;
    }

    public bool JoinOrCreate(string roomName, RoomOptions roomOptions, Action<bool> callback)
    {
      if (!CheckError(true, CheckJoinOrCreateRoomError))
        return false;
      _joinOrCreateRoomAsync.Start(callback);
      // Whether the room gets created or joined, OnJoinedRoom finishes this request. If the room
      // was created, OnCreatedRoom finishes it first.
      if (!PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default))
        _joinOrCreateRoomAsync.Finish(false);
      CommonUtils.SafeInvoke(startCreateOrJoinRoom);
      return true;
    }

    public string CheckLeaveRoomError()
    {
      if (_joinRoomAsync.executed)
        return "Can't leave room: room joining";
      if (_createRoomAsync.executed)
        return "Can't leave room: room creating";
      if (_joinOrCreateRoomAsync.executed)
        return "Can't leave room: room joining or creating";
      if (_leftRoomAsync.executed)
        return "Can't leave room: leaving room";
      if (!inRoom)
        return "Can't leave room: you already not in room";
      return null;
    }

    public bool CanLeaveRoom()
    {
      return CheckError(false, CheckLeaveRoomError);
    }

    public bool LeavingRoom()
    {
      return _leftRoomAsync.executed || PhotonNetwork.connectionStateDetailed == ClientState.Leaving;
    }

    public bool LeaveRoom(Action<bool> callback)
    {
      if (!CheckError(true, CheckLeaveRoomError))
        return false;
      Debug.Log("Leave room");
      _leftRoomAsync.Start(callback);
      // The request completes in OnLeftRoom.
      if (!PhotonNetwork.LeaveRoom())
        _leftRoomAsync.Finish(false);
      CommonUtils.SafeInvoke(startLeaveRoom);
      return true;
    }


    void OnJoinedLobby()
    {
      Debug.Log("OnJoinedLobby");
      CommonUtils.SafeInvoke(joinLobby);
    }

    void OnLeftLobby()
    {
      Debug.Log("OnLeftLobby");
      CommonUtils.SafeInvoke(leftLobby);
    }

    /// <summary>
    /// For the creating client, PUN calls this before OnJoinedRoom, so create and join-or-create
    /// callbacks run here, before the GameRoom object is built.
    /// </summary>
    void OnCreatedRoom()
    {
      Debug.Log("OnCreatedRoom");
      if (_createRoomAsync.executed)
        _createRoomAsync.Finish(true);
      if (_joinOrCreateRoomAsync.executed)
        _joinOrCreateRoomAsync.Finish(true);
    }

    void OnJoinedRoom()
    {
      Debug.Log("OnJoinedRoom");
      CommonUtils.SafeInvoke(preJoinRoom);

      // Room info is resolved from the joined Photon room. Without it no GameRoom prefab can be
      // chosen, so pending joins fail and the client leaves the room with no callback.
      var roomInfo = PhotonUtils.GetRoomInfo(PhotonNetwork.room);
      if (roomInfo == null)
      {
        Debug.LogError("Unknown GameRoomInfo");
        if (_joinRoomAsync.executed)
          _joinRoomAsync.Finish(false);
        if (_joinOrCreateRoomAsync.executed)
          _joinOrCreateRoomAsync.Finish(false);
        LeaveRoom(null);
        return;
      }
      // If a GameRoom already exists, this returns before any pending join is finished or joinRoom
      // is raised.
      if (GameRoom.instance != null)
      {
        Debug.LogError("Some GameRoom already exists " + GameRoom.instance, GameRoom.instance);
        return;
      }

      // The prefab is looked up from the room info under the "Prefab" key and cloned. It is
      // positioned with ResetPRS against this object's transform and told RoomJoined before any
      // callback or joinRoom listener runs.
      var gameRoom = DBUtils.Load<GameRoom>(roomInfo, "Prefab").Clone();
      gameRoom.transform.ResetPRS(transform);
      gameRoom.RoomJoined();

      if (_joinRoomAsync.executed)
        _joinRoomAsync.Finish(true);
      if (_joinOrCreateRoomAsync.executed)
        _joinOrCreateRoomAsync.Finish(true);

      CommonUtils.SafeInvoke(joinRoom);
    }

    void OnPhotonJoinRoomFailed()
    {
      Debug.Log("OnPhotonJoinRoomFailed");
      var joinedRoom = GameRoom.instance;
      // Any GameRoom still present is torn down the same way OnLeftRoom does it, before pending
      // joins report false.
      if (joinedRoom != null)
      {
        joinedRoom.RoomLeft();
        Destroy(joinedRoom.gameObject);
      }
      if (_joinRoomAsync.executed)
        _joinRoomAsync.Finish(false);
      if (_joinOrCreateRoomAsync.executed)
        _joinOrCreateRoomAsync.Finish(false);

      CommonUtils.SafeInvoke(joinRoomFailed);
    }

    void OnLeftRoom()
    {
      Debug.Log("OnLeftRoom");
      // preLeftRoom listeners still see the GameRoom; it is destroyed before the leave callback
      // and leftRoom run.
      CommonUtils.SafeInvoke(preLeftRoom);
      var joinedRoom = GameRoom.instance;
      if (joinedRoom != null)
      {
        joinedRoom.RoomLeft();
        Destroy(joinedRoom.gameObject);
      }
      if (_leftRoomAsync.executed)
        _leftRoomAsync.Finish(true);
      CommonUtils.SafeInvoke(leftRoom);
    }

    void OnConnectedToPhoton()
    {
      Debug.Log("OnConnectedToPhoton");
      if (_connectAsync.executed)
        _connectAsync.Finish(true);
      CommonUtils.SafeInvoke(connectedPhoton);
    }

    void OnFailedToConnectToPhoton()
    {
      Debug.Log("OnFailedToConnectToPhoton");
      if (_connectAsync.executed)
        _connectAsync.Finish(false);
      CommonUtils.SafeInvoke(disconnectedPhoton);
    }

    void OnDisconnectedFromPhoton()
    {
      Debug.Log("OnDisconnectedFromPhoton");
      // A requested disconnect completes with true. Pending join and create requests fail, because
      // the connection they depended on is gone.
      if (_disconnectAsync.executed)
        _disconnectAsync.Finish(true);
      if (_joinRoomAsync.executed)
        _joinRoomAsync.Finish(false);
      if (_createRoomAsync.executed)
        _createRoomAsync.Finish(false);
      if (_joinOrCreateRoomAsync.executed)
        _joinOrCreateRoomAsync.Finish(false);
      CommonUtils.SafeInvoke(disconnectedPhoton);
    }

    void OnUpdatedFriendList()
    {
      CommonUtils.SafeInvoke(friendsUpdate);
    }

    void OnConnectionFail()
    {
      // Logging only; connection outcomes reach callers through OnFailedToConnectToPhoton and
      // OnDisconnectedFromPhoton.
      Debug.Log("OnConnectionFail");
    }

    void OnReceivedRoomListUpdate()
    {
      Debug.Log("OnReceivedRoomListUpdate");
    }

    void OnConnectedToMaster()
    {
      Debug.Log("OnConnectedToMaster");
    }

    void OnCustomAuthenticationFailed()
    {
      Debug.Log("OnCustomAuthenticationFailed");
    }

    /// <summary>
    /// Returns true when getError yields null or an empty string. The action methods pass debug
    /// true, so a refusal is logged as an error, which is how they report why they returned false.
    /// The Can... methods pass false and stay silent.
    /// </summary>
    public static bool CheckError(bool debug, Func<string> getError)
    {
      var err = getError();
      if (String.IsNullOrEmpty(err))
        return true;
      if (debug)
        Debug.LogError(getError());
      return false;
    }
  }
}
