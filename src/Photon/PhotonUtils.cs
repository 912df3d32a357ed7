/*
 * Extension helpers over Photon: RPC overloads that take the name to call from a delegate's
 * method, typed getters and setters for player and room custom properties, and functions that
 * rebuild Photon's set of message-target objects. Each property setter reads the current
 * custom-property table, puts one key into it and sends the table back, and the local and master
 * variants add a permission check first. Room kinds are stored as the "RID" room property and
 * matched back against GameRoomInfo items from the database.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Vellatix.Json;
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Photon
{
	public static class PhotonUtils
	{
		/// <summary>
		/// Only the delegate's method name crosses the network, so the receiver needs a Photon RPC
		/// method with that name, and the delegate's target object plays no part.
		/// </summary>
		public static void RPC(this PhotonView photonView, Delegate d, PhotonTargets targets, params object[] parameters)
		{
			PhotonNetwork.RPC(photonView, d.Method.Name, targets, true, parameters);
		}

		public static void RPC(this PhotonView photonView, Action method, PhotonTargets targets)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{});
		}

		/// <summary>
		/// The PhotonMessageInfo parameter is not sent, because Photon supplies it on the receiving
		/// side, so only the other arguments are packed.
		/// </summary>
		public static void RPC(this PhotonView photonView, Action<PhotonMessageInfo> method, PhotonTargets targets)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{});
		}

		public static void RPC<T1>(this PhotonView photonView, Action<T1> method, PhotonTargets targets, T1 arg1)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{arg1});
		}

		public static void RPC<T1>(this PhotonView photonView, Action<T1, PhotonMessageInfo> method, PhotonTargets targets, T1 arg1)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{arg1});
		}

		public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2> method, PhotonTargets targets, T1 arg1, T2 arg2)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{arg1, arg2});
		}

		public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2, PhotonMessageInfo> method, PhotonTargets targets, T1 arg1, T2 arg2)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targets, true, new object[]{arg1, arg2});
		}

		/// <summary>
		/// These overloads send to a single player instead of a target group.
		/// </summary>
		public static void RPC(this PhotonView photonView, Delegate d, PhotonPlayer targetPlayer, params object[] parameters)
		{
			PhotonNetwork.RPC(photonView, d.Method.Name, targetPlayer, true, parameters);
		}

		public static void RPC(this PhotonView photonView, Action method, PhotonPlayer targetPlayer)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{});
		}

		public static void RPC(this PhotonView photonView, Action<PhotonMessageInfo> method, PhotonPlayer targetPlayer)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{});
		}

		public static void RPC<T1>(this PhotonView photonView, Action<T1> method, PhotonPlayer targetPlayer, T1 arg1)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{arg1});
		}

		public static void RPC<T1>(this PhotonView photonView, Action<T1, PhotonMessageInfo> method, PhotonPlayer targetPlayer, T1 arg1)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{arg1});
		}

		public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2> method, PhotonPlayer targetPlayer, T1 arg1, T2 arg2)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{arg1, arg2});
		}

		public static void RPC<T1, T2>(this PhotonView photonView, Action<T1, T2, PhotonMessageInfo> method, PhotonPlayer targetPlayer, T1 arg1, T2 arg2)
		{
			PhotonNetwork.RPC(photonView, method.Method.Name, targetPlayer, true, new object[]{arg1, arg2});
		}

		public static T GetPlayerProperty<T>(this PhotonPlayer player, string name, T defaultValue = default(T))
		{
			var variables = player.customProperties;
			// The fallback is boxed and cast back, so a stored value of another runtime type, such
			// as a long read as int, makes the cast throw.
			return (T) variables.GetValue(name, defaultValue);
		}

		public static void SetPlayerProperty(this PhotonPlayer player, string name, object value)
		{
			// The whole table returned by customProperties, with this key set, is passed to
			// SetCustomProperties.
			var variables = player.customProperties;
			variables.AddOrSet(name, value);
			player.SetCustomProperties(variables);
		}

		public static bool SetLocalPlayerProperty(this PhotonPlayer player, string name, object value)
		{
			// Only the local player passes this check, and for any other player the method logs an
			// error and returns false without writing.
			if (!player.isLocal)
			{
				Debug.LogError("Can't set property into other player");
				return false;
			}
			player.SetPlayerProperty(name, value);
			return true;
		}

		public static Hash GetPlayerHash(this PhotonPlayer player, string name)
		{
			string json = player.GetPlayerProperty<string>(name);
			// A missing property reads as the default null string, so both missing and empty
			// values return null instead of a parsed Hash.
			return !string.IsNullOrEmpty(json)
				? Hash.FromString(json)
				: null;
		}

		public static void SetPlayerHash(this PhotonPlayer player, string name, Hash hash)
		{
			player.SetPlayerProperty(name, hash.ToString());
		}

		public static bool SetLocalPlayerHash(this PhotonPlayer player, string name, Hash hash)
		{
			return player.SetLocalPlayerProperty(name, hash.ToString());
		}

		public static T GetRoomProperty<T>(this RoomInfo room, string name, T defaultValue = default(T))
		{
			var variables = room.customProperties;
			return (T) variables.GetValue(name, defaultValue);
		}

		public static void SetRoomProperty(this Room room, string name, object value)
		{
			var variables = room.customProperties;
			variables.AddOrSet(name, value);
			room.SetCustomProperties(variables);
		}

		public static bool SetMaterRoomProperty(this Room room, string name, object value)
		{
			// On a non-master client this returns false and writes nothing, so room properties set
			// through it come only from the master.
			if (!PhotonNetwork.isMasterClient)
			{
				Debug.LogError("Can't set property into room - player is not master");
				return false;
			}
			room.SetRoomProperty(name, value);
			return true;
		}

		public static GameRoomInfo GetRoomInfo(this RoomInfo roomInfo)
		{
			// A room without "RID" reads as 0, and the result is null when no GameRoomInfo has
			// that roomTypeId.
			var roomTypeId = GetRoomProperty(roomInfo, "RID", 0);
			return LinqReplacement.FirstOrDefault<GameRoomInfo>(DB.GetItems<GameRoomInfo>(), r => r.roomTypeId == roomTypeId);
		}

		public static bool SetRoomInfo(this Room roomInfo, GameRoomInfo item)
		{
			// This succeeds only on the master client, because it goes through
			// SetMaterRoomProperty.
			return SetMaterRoomProperty(roomInfo, "RID", item.roomTypeId);
		}

		public static void SetPhotonMessageTargets(params GameObject[] targets)
		{
			// The whole set is replaced, which drops any earlier targets.
			PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(targets);
		}

		public static void AddPhotonMessageTargets(params GameObject[] targets)
		{
			var messageTargets = PhotonNetwork.SendMonoMessageTargets;
			// Each call builds a new set from the union instead of adding to the existing one, and
			// duplicates collapse.
			PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(LinqReplacement.Distinct<GameObject>(LinqReplacement.Union<GameObject>(messageTargets, targets)));
		}

		public static void RemovePhotonMessageTargets(params GameObject[] targets)
		{
			var messageTargets = PhotonNetwork.SendMonoMessageTargets;
			// Targets that are not in the current set are simply absent from the result.
			PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>(LinqReplacement.Except<GameObject>(messageTargets, targets));
		}
	}
}
