// The other players and the network, as the host plays them. NOT PUN API: it stands where other
// clients and the real network would be, for the example and the tests.
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonHost
{
	// Down: this client drops to Disconnected and connecting fails until it is up again.
	public static void SetNetwork(bool up)
	{
		PhotonNetwork.networkUp = up;
		if (!up && PhotonNetwork.state != ClientState.PeerCreated) PhotonNetwork.state = ClientState.Disconnected;
	}

	// A room made by another player, with that many players in it.
	public static void ListRoom(string name, int maxPlayers, Hashtable properties, int playerCount)
	{
		Room r = new Room { name = name, maxPlayers = maxPlayers, visible = true, customProperties = properties, lobbyProperties = properties.Keys.Select(k => k.ToString()).ToArray() };
		for (int i = 0; i < playerCount; i++) r.players.Add(new PhotonPlayer { ID = ++PhotonNetwork.lastID, name = name + " player " + (i + 1) });
		r.playerCount = playerCount;
		PhotonNetwork.rooms.Add(r);
		if (PhotonNetwork.state == ClientState.JoinedLobby) PhotonNetwork.Later("OnReceivedRoomListUpdate");
	}

	// A remote player joins the current room.
	public static PhotonPlayer Join(string name, int character, int weapon)
	{
		Room r = PhotonNetwork.current;
		if (r == null) { Debug.LogError("Not in a room"); return null; }
		PhotonPlayer p = new PhotonPlayer { ID = ++PhotonNetwork.lastID, name = name };
		p.customProperties["Character"] = character;
		p.customProperties["Weapon"] = weapon;
		r.players.Add(p);
		r.playerCount = r.players.Count;
		PhotonNetwork.Later("OnPhotonPlayerConnected", p);
		return p;
	}

	public static PhotonPlayer Find(string name)
	{
		return PhotonNetwork.playerList.FirstOrDefault(p => p.name == name);
	}

	// The remote player's client instantiates a networked prefab; its copy appears here.
	public static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.Spawn(owner, prefabName, position, rotation);
	}

	public static PhotonView ViewOf(PhotonPlayer owner)
	{
		return EngineHost.SceneObjects().Select(g => g.GetComponent<PhotonView>()).FirstOrDefault(v => v != null && v.owner == owner);
	}

	// An RPC from a remote client arrives on a view.
	public static void Rpc(PhotonView view, string methodName, params object[] parameters)
	{
		PhotonNetwork.Deliver(view, methodName, parameters);
	}

	// A remote view's state arrives through OnPhotonSerializeView.
	public static void State(PhotonView view, params object[] values)
	{
		foreach (MonoBehaviour b in EngineHost.Scripts(view.gameObject))
			EngineHost.Call(b, "OnPhotonSerializeView", new PhotonStream(false, values), new PhotonMessageInfo { sender = view.owner });
	}

	// What this client's view sent last.
	public static object[] Sent(PhotonView view) { return view.lastSent; }

	// A remote player leaves; its networked objects go with it.
	public static void Leave(PhotonPlayer player)
	{
		Room r = PhotonNetwork.current;
		if (r == null || !r.players.Remove(player)) return;
		r.playerCount = r.players.Count;
		foreach (GameObject g in EngineHost.SceneObjects())
			if (g.GetComponent<PhotonView>() is PhotonView v && v.owner == player) Object.Destroy(g);
		PhotonNetwork.Later("OnPhotonPlayerDisconnected", player);
	}
}
