// Stands in for Photon PUN 1.8x classic (PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby):
// players and rooms keep their properties; a property change is announced by the callback on the
// next frame.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool isLocal;

	public PhotonPlayer(int id, bool isLocal)
	{
		ID = id;
		this.isLocal = isLocal;
		name = string.Empty;
		customProperties = new Hashtable();
	}

	public string name { get; set; }
	public Hashtable customProperties { get; private set; }
	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		customProperties.Merge(propertiesToSet);
		if (PhotonNetwork.inRoom)
		{
			PhotonHandler.Post(() => PhotonHandler.Send("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet }));
		}
	}

	public override string ToString()
	{
		return "#" + ID + " '" + name + "'";
	}
}

public class RoomInfo
{
	public RoomInfo(string name)
	{
		this.name = name;
		customProperties = new Hashtable();
	}

	public string name { get; private set; }
	public bool open { get; set; }
	public bool visible { get; set; }
	public byte maxPlayers { get; set; }
	public int playerCount { get; protected set; }
	public Hashtable customProperties { get; private set; }
}

// A room entered on this machine: the local player is its only player.
public class Room : RoomInfo
{
	public Room(string name, RoomOptions options) : base(name)
	{
		open = options.isOpen;
		visible = options.isVisible;
		maxPlayers = options.maxPlayers;
		playerCount = 1;
		customProperties.Merge(options.customRoomProperties);
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		customProperties.Merge(propertiesToSet);
		PhotonHandler.Post(() => PhotonHandler.Send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet));
	}
}

public class RoomOptions
{
	public bool isOpen = true;
	public bool isVisible = true;
	public byte maxPlayers;
	public Hashtable customRoomProperties;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
