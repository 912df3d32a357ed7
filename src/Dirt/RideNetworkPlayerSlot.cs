/*
 * Describes one player in a networked ride (this user, a bot or another person) and decides
 * whether this client drives that player. It wraps the player's data and keeps a state object for
 * that player; isLocal gives bots, and players who are not connected, to the master client, or to
 * any client when there is no room.
 */
using Vellatix.Photon;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideNetworkPlayerSlot : IRidePlayer
    {
        /// <summary>
        /// Consulted by isLocal for players who are neither this user nor a bot.
        /// </summary>
        public bool connected;
        public double readyAt;

        public float localRideTime;
        public bool localFinished;

        public readonly RidePlayerData playerData;

        private readonly bool _isMe;
        private readonly bool _isBot;

        private readonly RidePlayerStateData _stateData = new RidePlayerStateData();

        public RideNetworkPlayerSlot(RidePlayerData playerData, bool isMe, bool isBot)
        {
            this.playerData = playerData;
            _isMe = isMe;
            _isBot = isBot;
        }

        public bool isMe
        {
            get { return _isMe; }
        }

        public bool isBot
        {
            get { return _isBot; }
        }

        public string playerId
        {
            get { return playerData.serverId; }
        }

        RidePlayerData IRidePlayer.playerData
        {
            get { return playerData; }
        }

        public bool isLocal
        {
            // Example: a human player whose client is not connected (connected false) is driven
            // here only by the master or when there is no room; while they are connected, their
            // own client drives them.
            get
            {
                if (_isMe)
                    return true;

                bool isMasterOrHasNoRoom =
                    GameRoom.instance == null || GameRoom.instance.isMaster;

                if (_isBot)
                    return isMasterOrHasNoRoom;

                return connected ? false : isMasterOrHasNoRoom;
            }
        }

        public RidePlayerType playerType
        {
            get
            {
                if (_isMe)
                    return RidePlayerType.LocalPlayer;
                if (_isBot)
                    return RidePlayerType.Bot;
                return RidePlayerType.OtherPlayer;
            }
        }

        public RideUnit unit { get; set; }

        public RidePlayerStateData stateData
        {
            get { return _stateData; }
        }
    }
}
