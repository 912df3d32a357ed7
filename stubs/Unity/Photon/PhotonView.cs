// Stands in for Photon PUN 1.8x classic (PhotonView, Photon.MonoBehaviour, PunRPC,
// PhotonMessageInfo, PhotonStream): views on this machine belong to the local player; an RPC runs
// the view's [PunRPC] methods of that name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public class PhotonView : MonoBehaviour
{
	public int viewID;

	public bool isMine { get { return true; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, false, parameters);
	}

	// Runs the [PunRPC] method of that name on each component of this object. A method whose last
	// parameter is a PhotonMessageInfo gets one after the sent parameters.
	internal void ExecuteRpc(string methodName, object[] parameters)
	{
		int calls = 0;
		foreach (var behaviour in GetComponents<MonoBehaviour>())
		{
			var method = FindRpc(behaviour.GetType(), methodName);
			if (method == null)
			{
				continue;
			}
			var args = parameters;
			var declared = method.GetParameters();
			if (declared.Length == parameters.Length + 1 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo))
			{
				args = new List<object>(parameters) { new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this) }.ToArray();
			}
			method.Invoke(behaviour, args);
			calls++;
		}
		if (calls == 0)
		{
			Debug.LogError("Photon: no [PunRPC] method " + methodName + " on view " + viewID);
		}
	}

	private static MethodInfo FindRpc(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null; type = type.BaseType)
		{
			foreach (var method in type.GetMethods(flags))
			{
				if (method.Name == name && method.IsDefined(typeof(PunRPC), true))
				{
					return method;
				}
			}
		}
		return null;
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public class PhotonStream
{
	private readonly List<object> _values = new List<object>();
	private int _read;

	public PhotonStream(bool write)
	{
		isWriting = write;
	}

	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }

	public void SendNext(object value)
	{
		_values.Add(value);
	}

	public object ReceiveNext()
	{
		return _values[_read++];
	}
}
