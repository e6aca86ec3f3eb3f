// Stand-in for Photon PUN (classic API): PhotonPlayer, Room, RoomOptions, TypedLobby and
// ExitGames.Client.Photon.Hashtable. Custom properties merge (a null value removes the key).
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		// A missing key reads as null.
		public new object this[object key]
		{
			get { object v; return key != null && TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}

		internal void Merge(Hashtable changes)
		{
			foreach (var kv in changes)
			{
				if (kv.Value == null) Remove(kv.Key);
				else base[kv.Key] = kv.Value;
			}
		}
	}
}

public class PhotonPlayer
{
	internal PhotonPlayer(int id, string nickName, bool isLocal)
	{
		this.ID = id;
		this.NickName = nickName;
		this.IsLocal = isLocal;
	}

	public int ID { get; internal set; }
	public string NickName { get; set; }
	public bool IsLocal { get; }
	public bool IsMasterClient => PhotonNetwork.masterClient == this;
	public Hashtable CustomProperties { get; } = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		CustomProperties.Merge(propertiesToSet);
		PhotonNetwork.PropertiesChanged(this, propertiesToSet);
	}

	public override string ToString() => "#" + ID + " '" + NickName + "'";
}

public class Room
{
	internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
	internal int lastActor;

	internal Room(string name, RoomOptions o)
	{
		this.Name = name;
		this.MaxPlayers = o.MaxPlayers;
		this.IsOpen = o.IsOpen;
		this.IsVisible = o.IsVisible;
		if (o.CustomRoomProperties != null) CustomProperties.Merge(o.CustomRoomProperties);
	}

	public string Name { get; }
	public int PlayerCount => Players.Count;
	public int MaxPlayers { get; set; }
	public bool IsOpen { get; set; }
	public bool IsVisible { get; set; }
	public Hashtable CustomProperties { get; } = new Hashtable();
	internal bool IsFull => MaxPlayers > 0 && Players.Count >= MaxPlayers;

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		CustomProperties.Merge(propertiesToSet);
		PhotonNetwork.RoomPropertiesChanged(this, propertiesToSet);
	}

	public override string ToString() => "Room '" + Name + "' " + PlayerCount + "/" + MaxPlayers;
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true;
	public bool IsVisible = true;
	public Hashtable CustomRoomProperties;
}

// Lobbies are not kept apart here.
public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
