/*
 * Lets the local player report other players in a network ride. Comments are stored per player.
 * ReportPlayer sends a server command with the comment, both players' ride results and the
 * connection state. When the server returns a success flag, the player is marked reported and
 * somePlayerReported fires. Reported players and comments are cleared at every ride start.
 */
namespace Vellatix.Dirt {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
    using Vellatix.Json;
    using Vellatix.Server;

    public class RideReportsModule : MonoBehaviour {

        // Events -------------

        public static event Action somePlayerReported;

        // Props -------------

        public bool PlayerReported(IRidePlayer player) {
            // True only after the server has confirmed a report for this player.
            return _reportedPlayers.Contains(player);
        }

        public string GetComment(IRidePlayer player) {
            return _comments.GetValue(player);
        }

        public void SetComment(IRidePlayer player, string comment) {
            // Replaces any earlier comment for the same player.
            _comments.AddOrSet(player, comment);
        }

        // Module ------------

        void OnEnable() {
            // Clearing on ride start keeps reports and comments from carrying over into the next
            // ride.
            Ride.rideStart += ClearPlayers;
        }

        void OnDisable() {
            Ride.rideStart -= ClearPlayers;
        }

        void ClearPlayers() {
            _reportedPlayers.Clear();
            _comments.Clear();
        }

        public void ReportPlayer(IRidePlayer player) {

            var ride = Ride.instance as BaseRideNetwork;

            // Offline rides log a warning and send nothing.
            if (ride == null) {
                Debug.LogWarning("No network ride");
                return;
            }

            var localPlayer = ride.localPlayer;

            var command = GameServer.instance.CreateCommand(reportCommand);

            // The comment is taken at send time, so it must be set before calling.
            var comment = GetComment(player);

            command.data.Set("comment", comment);
            command.data.Set("playerId", player.playerId);
            command.data.Set("playerType", player.playerType.ToString());
            command.data.Set("playerFinished", player.stateData.finished);
            command.data.Set("playerFinishTime", player.stateData.rideTime);
            command.data.Set("playerFinishPosition", player.stateData.rideResultPosition);
            command.data.Set("senderFinishTime", localPlayer.stateData.rideTime);
            command.data.Set("senderFinishPosition", localPlayer.stateData.rideResultPosition);
            command.data.Set("wasConnected", ride.wasConnected);
            // wasConnected comes from the ride, while connected is the live Photon room state at
            // the moment of sending.
            command.data.Set("connected", PhotonNetwork.inRoom);

            // On failure the player stays unreported and can be reported again.
            command.callback = () => {
                if (command.GetResultFlag()) {
                    _reportedPlayers.Add(player);

                    somePlayerReported.SafeInvoke();

                }
            };

            command.start();
        }

		// Fileds ------------

        public GameServerCommandInfo reportCommand;

        HashSet<IRidePlayer> _reportedPlayers = new HashSet<IRidePlayer>();
        Dictionary<IRidePlayer, string> _comments = new Dictionary<IRidePlayer, string>();
	}
}
