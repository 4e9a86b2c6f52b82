// Stand-in for the realtime game server service's client (PUN, classic API): one client in the
// process, the server's rooms and players held in process. Callbacks reach the scene's scripts on a
// later frame than the call that caused them. PhotonHost plays the other players.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
	// Answers null for a missing key.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, InternalReceiveException }
public enum ClientState { PeerCreated, ConnectingToMasterserver, JoinedLobby, Joining, Joined, Leaving, Disconnected }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
	public bool isVisible = true;
	public byte maxPlayers;
	public string[] customRoomPropertiesForLobby = new string[0];
	public Hashtable customRoomProperties = new Hashtable();
}

public class RoomInfo
{
	public string name { get; internal set; }
	public int playerCount { get; internal set; }
	public int maxPlayers { get; internal set; }
	public Hashtable customProperties { get; internal set; }
}

public class Room : RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal string[] lobbyProperties;
	internal bool visible;
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name = "";
	public bool isLocal { get; internal set; }
	public Hashtable customProperties { get; internal set; } = new Hashtable();

	// Merges the properties (null removes one) and, in a room, tells the scene.
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		foreach (KeyValuePair<object, object> p in propertiesToSet)
			if (p.Value == null) customProperties.Remove(p.Key); else customProperties[p.Key] = p.Value;
		if (PhotonNetwork.room != null) PhotonNetwork.Later("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
	}
}

public static class ScoreExtensions
{
	public static void SetScore(this PhotonPlayer player, int newScore)
	{
		player.SetCustomProperties(new Hashtable { { "score", newScore } });
	}

	public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
	{
		player.SetScore(player.GetScore() + scoreToAddToCurrent);
	}

	public static int GetScore(this PhotonPlayer player)
	{
		return player.customProperties["score"] is int s ? s : 0;
	}
}

public class PhotonStream
{
	internal List<object> data;
	int read;
	public bool isWriting { get; private set; }

	internal PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		data = new List<object>(incoming ?? new object[0]);
	}

	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[read++]; }
}

public struct PhotonMessageInfo
{
	public PhotonPlayer sender;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	[NonSerialized] internal PhotonPlayer ownerPlayer;
	[NonSerialized] internal object[] lastSent;

	// A scene view has no owner and belongs to this client.
	public PhotonPlayer owner { get { return ownerPlayer; } }
	/// <summary>
	/// A view with no owner counts as mine here, while in PUN a scene view is mine only on the
	/// master client.
	/// </summary>
	public bool isMine { get { return ownerPlayer == null || ownerPlayer.isLocal; } }

	// All and its variants reach this client at once; no other client runs here.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Others targets do nothing here, and every other target, MasterClient and the ViaServer
		// ones included, runs on this client within the call; PUN sends MasterClient to the master
		// client alone and runs ViaServer targets only after the server echoes them.
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		PhotonNetwork.Deliver(this, methodName, parameters);
	}
}

public static class PhotonNetwork
{
	public static PhotonLogLevel logLevel;
	internal static ClientState state;
	internal static bool networkUp;
	internal static PhotonPlayer localPlayer;
	internal static Room current;
	internal static List<Room> rooms;
	internal static List<(int frame, Action action)> queue;
	internal static int lastID;

	static PhotonNetwork() { Reset(); }

	internal static void Reset()
	{
		state = ClientState.PeerCreated;
		networkUp = true;
		localPlayer = new PhotonPlayer { ID = 1, isLocal = true };
		lastID = 1;
		current = null;
		rooms = new List<Room>();
		queue = new List<(int, Action)>();
	}

	public static ClientState connectionStateDetailed { get { return state; } }
	public static bool connectedAndReady { get { return state == ClientState.JoinedLobby || state == ClientState.Joined; } }
	public static PhotonPlayer player { get { return localPlayer; } }
	public static Room room { get { return current; } }
	public static PhotonPlayer[] playerList { get { return current == null ? new[] { localPlayer } : current.players.ToArray(); } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
		{
			UnityEngine.Debug.Log("ConnectUsingSettings() failed. Can only connect while disconnected. Current state: " + state);
			return false;
		}
		state = ClientState.ConnectingToMasterserver;
		Later(() =>
		{
			if (!networkUp)
			{
				state = ClientState.Disconnected;
				Broadcast("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			state = ClientState.JoinedLobby;
			Broadcast("OnJoinedLobby");
			Broadcast("OnReceivedRoomListUpdate");
		});
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		return rooms.Where(r => r.visible).Select(r =>
		{
			Hashtable lobbyProps = new Hashtable();
			foreach (string key in r.lobbyProperties)
				if (r.customProperties.ContainsKey(key)) lobbyProps[key] = r.customProperties[key];
			return new RoomInfo { name = r.name, playerCount = r.players.Count, maxPlayers = r.maxPlayers, customProperties = lobbyProps };
		}).ToArray();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (state != ClientState.JoinedLobby || rooms.Any(r => r.name == roomName))
		{
			// A taken name gives false at once here, while PUN learns of it only from the server,
			// so there CreateRoom returns true and only the callback reports it.
			Later("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist or the client is not connected." });
			return false;
		}
		Room made = new Room
		{
			name = roomName, maxPlayers = roomOptions.maxPlayers, visible = roomOptions.isVisible,
			customProperties = roomOptions.customRoomProperties, lobbyProperties = roomOptions.customRoomPropertiesForLobby
		};
		rooms.Add(made);
		Enter(made);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		Room r = rooms.FirstOrDefault(x => x.name == roomName);
		if (state != ClientState.JoinedLobby || r == null || (r.maxPlayers > 0 && r.players.Count >= r.maxPlayers))
		{
			Later("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game does not exist or is full." });
			return false;
		}
		Enter(r);
		return true;
	}

	static void Enter(Room r)
	{
		state = ClientState.Joining;
		r.players.Add(localPlayer);
		r.playerCount = r.players.Count;
		current = r;
		Later(() =>
		{
			state = ClientState.Joined;
			// PUN also calls OnCreatedRoom on the client that created the room; this stub never
			// sends it.
			Broadcast("OnJoinedRoom");
		});
	}

	// Back to the lobby: OnLeftRoom, then OnJoinedLobby a frame later. An empty room closes.
	public static bool LeaveRoom()
	{
		if (current == null) return false;
		current.players.Remove(localPlayer);
		current.playerCount = current.players.Count;
		if (current.players.Count == 0) rooms.Remove(current);
		current = null;
		state = ClientState.Leaving;
		Later(() =>
		{
			Broadcast("OnLeftRoom");
			Later(() =>
			{
				state = ClientState.JoinedLobby;
				Broadcast("OnJoinedLobby");
				Broadcast("OnReceivedRoomListUpdate");
			});
		});
		return true;
	}

	public static void LoadLevel(string levelName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
	}

	// The round trip to the in-process server, in milliseconds.
	public static int GetPing()
	{
		// This times a local list search, so it is near zero, where PUN gives the round trip to
		// the game server.
		Stopwatch watch = Stopwatch.StartNew();
		rooms.Any(r => r.players.Contains(localPlayer));
		return (int)watch.ElapsedMilliseconds;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		// The group is ignored and the prefab spawns even outside a room, where PUN logs an error
		// and returns null.
		return Spawn(localPlayer, prefabName, position, rotation);
	}

	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = EngineHost.FindPrefab(prefabName);
		if (prefab == null)
		{
			UnityEngine.Debug.LogError("Failed to Instantiate prefab: " + prefabName + ".");
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		PhotonView view = go.GetComponent<PhotonView>();
		view.ownerPlayer = owner;
		view.viewID = owner.ID * 1000 + ++lastID;
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		// This destroys the local copy only, whoever owns it, while PUN's Destroy also removes the
		// object on the other clients.
		UnityEngine.Object.Destroy(targetGo);
	}

	internal static void Deliver(PhotonView view, string methodName, object[] parameters)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour b in EngineHost.Scripts(view.gameObject))
		{
			System.Reflection.MethodInfo m = EngineHost.FindMethod(b.GetType(), methodName);
			if (m == null || m.GetCustomAttributes(typeof(PunRPC), true).Length == 0) continue;
			found = true;
			EngineHost.Invoke(b, m, parameters);
		}
		if (!found) UnityEngine.Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute!");
	}

	internal static void Later(Action action) { queue.Add((Time.frameCount, action)); }

	internal static void Later(string callback, params object[] args) { Later(() => Broadcast(callback, args)); }

	internal static void Broadcast(string callback, params object[] args)
	{
		foreach (GameObject g in EngineHost.SceneObjects().Where(g => g.activeInHierarchy))
			EngineHost.Send(g, callback, args.Length == 1 ? args[0] : args.Length == 0 ? null : args);
	}

	// Each frame: what came in before it, then this client's views send their state.
	internal static void Tick()
	{
		List<(int frame, Action action)> due = queue.Where(q => q.frame < Time.frameCount).ToList();
		queue.RemoveAll(q => q.frame < Time.frameCount);
		foreach (var q in due) q.action();
		if (current == null) return;
		// State is sent every frame from every script that has OnPhotonSerializeView, while PUN
		// serializes only the view's observed components, at its own send rate.
		foreach (PhotonView view in EngineHost.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PhotonView>()).Where(v => v != null && v.isMine))
		{
			PhotonStream stream = new PhotonStream(true, null);
			bool sent = false;
			foreach (UnityEngine.MonoBehaviour b in EngineHost.Scripts(view.gameObject))
			{
				System.Reflection.MethodInfo m = EngineHost.FindMethod(b.GetType(), "OnPhotonSerializeView");
				if (m == null || !b.started) continue;
				sent = true;
				EngineHost.Invoke(b, m, new object[] { stream, new PhotonMessageInfo { sender = localPlayer } });
			}
			if (sent) view.lastSent = stream.data.ToArray();
		}
	}
}
