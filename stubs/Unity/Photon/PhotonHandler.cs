// Stands in for Photon PUN 1.8x classic (PhotonHandler, NetworkingPeer, Region, RaiseEventOptions):
// the handler object runs the service's answers one frame later and sends the callbacks by name; the
// peer keeps a ping for each region and the server time of this machine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotonHandler : MonoBehaviour
{
	private const string BestRegionKey = "PhotonBestRegion";

	private static readonly Queue<Action> _answers = new Queue<Action>();
	private static PhotonHandler _instance;

	// Kept in PlayerPrefs; none when no best region is stored.
	public static CloudRegionCode BestRegionCodeInPreferences
	{
		get
		{
			CloudRegionCode code;
			return Enum.TryParse(PlayerPrefs.GetString(BestRegionKey, string.Empty), out code) ? code : CloudRegionCode.none;
		}
		set
		{
			if (value == CloudRegionCode.none)
			{
				PlayerPrefs.DeleteKey(BestRegionKey);
			}
			else
			{
				PlayerPrefs.SetString(BestRegionKey, value.ToString());
			}
		}
	}

	// Acknowledgements need no thread on this machine.
	public static void FallbackSendAckThread()
	{
	}

	internal static void Post(Action answer)
	{
		_answers.Enqueue(answer);
		if (_instance == null)
		{
			var go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<PhotonHandler>();
		}
	}

	// Sends a callback to SendMonoMessageTargets, or to every object with an active MonoBehaviour.
	internal static void Send(string methodName, object parameter = null)
	{
		var targets = new HashSet<GameObject>();
		if (PhotonNetwork.SendMonoMessageTargets != null)
		{
			targets.UnionWith(PhotonNetwork.SendMonoMessageTargets);
		}
		else
		{
			foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
			{
				targets.Add(behaviour.gameObject);
			}
		}
		foreach (var target in targets)
		{
			if (target == null)
			{
				continue;
			}
			if (parameter == null)
			{
				target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				target.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// The connection ends with the handler object, as when the application quits: answers still due are dropped.
	private void OnDestroy()
	{
		if (_instance == this)
		{
			_answers.Clear();
			PhotonNetwork.EndSession();
		}
	}

	private void Update()
	{
		for (int n = _answers.Count; n > 0; n--)
		{
			_answers.Dequeue()();
		}
	}
}

public class Region
{
	public CloudRegionCode Code;
	public int Ping;
}

public class NetworkingPeer
{
	// Pings in milliseconds that the stand-in keeps for each region.
	public readonly List<Region> AvailableRegions = new List<Region>
	{
		new Region { Code = CloudRegionCode.eu, Ping = 40 },
		new Region { Code = CloudRegionCode.ru, Ping = 60 },
		new Region { Code = CloudRegionCode.rue, Ping = 90 },
		new Region { Code = CloudRegionCode.us, Ping = 110 },
		new Region { Code = CloudRegionCode.cae, Ping = 120 },
		new Region { Code = CloudRegionCode.usw, Ping = 150 },
		new Region { Code = CloudRegionCode.@in, Ping = 180 },
		new Region { Code = CloudRegionCode.sa, Ping = 210 },
		new Region { Code = CloudRegionCode.asia, Ping = 250 },
		new Region { Code = CloudRegionCode.jp, Ping = 270 },
		new Region { Code = CloudRegionCode.kr, Ping = 280 },
		new Region { Code = CloudRegionCode.au, Ping = 320 }
	};

	// The server is this machine: its clock in milliseconds.
	public int ServerTimeInMilliSeconds { get { return Environment.TickCount; } }

	internal CloudRegionCode GetBestRegion()
	{
		Region best = null;
		foreach (var region in AvailableRegions)
		{
			if (best == null || region.Ping < best.Ping)
			{
				best = region;
			}
		}
		return best == null ? CloudRegionCode.none : best.Code;
	}

	// Options.Default sends to the other players only, and there are none on this machine, so the
	// event reaches no one; outside a room nothing is sent.
	public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, RaiseEventOptions raiseEventOptions)
	{
		return PhotonNetwork.inRoom;
	}
}

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();
}
