/*
 * Runs the in-match scene for the local client. It spawns the local player at a random spawn point
 * after a delay, hooks that player's respawn and kill-message events back into itself, and
 * rebuilds a score table, highest first, whenever players join, leave or change properties. The
 * rebuild also spots a player reaching the room's kill target; it then freezes every player and
 * starts a 15 second countdown, which Update uses to destroy Player-tagged objects, reset the
 * local score and respawn. Chat and kill lines travel as RPCs to all clients, and weapon and
 * character numbers from the player's custom properties choose which scope, zoom, run and powerup
 * controls show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class NetworkManager : Photon.MonoBehaviour 
{
	/// <summary>
	/// Used only as the initial capacity of the messages queue, so it does not cap how many lines
	/// appear.
	/// </summary>
	private const int messageCount = 5;

	[SerializeField]
	private Transform[] spawnPoints;

	[SerializeField]
	private Camera sceneCamera;

	[SerializeField]
	private GameObject messageWindow;
	[SerializeField]
	private GameObject messagePrefab;
	[SerializeField]
	private GameObject chatWindow;
	[SerializeField]
	private GameObject chatPrefab;
	[SerializeField]
	private GameObject scoreList;
	[SerializeField]
	private GameObject playerScoreEntryPrefab;

	[SerializeField]
	private GameObject scorePanel;
	[SerializeField]
	private GameObject titleText;

	/// <summary>
	/// The object spawned by the latest SpawnPlayer run; each respawn overwrites it.
	/// </summary>
	private GameObject player;

	private Queue<string> messages;

	/// <summary>
	/// Copied from the local player's custom properties in Start and replaced by characterChanged;
	/// Update's zoom toggle and the win handling's closeZoom call only act when weapon is 4.
	/// </summary>
	private int weapon = 1;
	private int character = 1;

	private PhotonView photonView;

	public GameObject canvass;

	public GameObject winner;

	private bool gameOver;
	/// <summary>
	/// Seconds left in the post-win countdown; Update lowers it while gameOver is set and puts it
	/// back to 15 once the restart runs.
	/// </summary>
	private float timeLeft = 15f;

	public GameObject scope;
	public GameObject scope2;
	public GameObject scope3;

	/// <summary>
	/// True while scope2 is shown in place of scope3 for weapon 4; closeZoom forces it back to
	/// false.
	/// </summary>
	private bool toggle = false;

	public Text restarting;

	public GameObject hurt;

	public GameObject settingsPanel;
	private bool settings = false;

	public UnityStandardAssets.CrossPlatformInput.ButtonHandler bh;

	TouchScreenKeyboard keyboard;

	public GameObject zoom;
	public GameObject run;

	public GameObject powerup;
	public GameObject grayOverlay;

	public GameObject explosion;

	/// <summary>
	/// Replaced in Start by the room's "kill" property; ScoreChanged ends the match when a score
	/// equals it exactly.
	/// </summary>
	private int killToWin = 20;

	public AudioSource _as;
	public AudioClip _clip;

	public GameObject quitPanel;

	public GameObject greenPanel;
	public GameObject fireInfo;
	public GameObject joystickInfo;
	public GameObject reloadInfo;
	public GameObject runInfo;
	public GameObject jumpInfo;
	public GameObject touchInfo;
	public void Awake()
	{
		// Just spawn in the player before we have begin sending off updates
		StartSpawnProcess(0f);
	}

	private void Start()
	{
		// Cached because AddMessage and the chat send in Update route their RPCs through it.
		photonView = GetComponent<PhotonView>();

		messages = new Queue<string>(messageCount);
        // Fills the table for players already in the room; later rebuilds come from the join,
        // leave and property-change callbacks.
        ScoreChanged();

		StartCoroutine(fadeOutTitle());
		
		// These casts throw if the Weapon or Character keys are missing or do not hold boxed ints.
		weapon = (int)PhotonNetwork.player.customProperties["Weapon"];
		character = (int)PhotonNetwork.player.customProperties["Character"];
		bh.setWeapon(weapon);
		// Weapons 2, 3, 4 and 6 swap scope for scope3, weapon 7 hides both, and any other weapon
		// keeps the scene's starting state; characterChanged repeats this mapping with an explicit
		// else.
		if (weapon == 2 || weapon == 3 || weapon == 4 || weapon == 6)
		{
			scope.SetActive(false);
			scope3.SetActive(true);
		}
		else if (weapon == 7)
		{
			scope.SetActive(false);
			scope3.SetActive(false);
		}
		// Weapon 4 swaps the run button for the zoom button that Update listens to.
		if (weapon == 4)
		{
			run.SetActive(false);
			zoom.SetActive(true);
		}
		if (character == 16)
		{
			powerup.SetActive(true);
		}

		ExitGames.Client.Photon.Hashtable hash = PhotonNetwork.room.customProperties;
		killToWin = (int)hash["kill"];
		// The title shows the target, e.g. a "kill" value of 20 gives "20 KILLS TO WIN".
		this.titleText.GetComponent<Text>().text = hash["kill"].ToString () + " KILLS TO WIN";

		// The pref is written at once, so the hints show only while "tutorial" is not yet 1 on
		// this device, even if the match ends early.
		if (PlayerPrefs.GetInt("tutorial") != 1)
		{
			this.greenPanel.SetActive(true); 
			this.fireInfo.SetActive(true);
			this.joystickInfo.SetActive(true);
			this.reloadInfo.SetActive(true);
			this.runInfo.SetActive(true);
			this.jumpInfo.SetActive(true);
			this.touchInfo.SetActive(true);
			StartCoroutine(fadeOutTutorials());
			PlayerPrefs.SetInt("tutorial", 1);
		}
	}

	/// <summary>
	/// Leaves the hints fully visible for 5 seconds, then fades each to alpha 0 over 2 seconds;
	/// only the graphics fade, so the objects stay active.
	/// </summary>
	IEnumerator fadeOutTutorials()
	{
		yield return new WaitForSeconds(5);
		this.greenPanel.GetComponent<Image>().CrossFadeAlpha(0, 2, false);
		this.fireInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
		this.joystickInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
		this.reloadInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
		this.runInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
		this.jumpInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
		this.touchInfo.GetComponent<Text>().CrossFadeAlpha(0, 2, false);
	}
	public GameObject getHurt()
	{
		return hurt;
	}

	public GameObject getGrayOverlay()
	{
		return grayOverlay;
	}

	/// <summary>
	/// Pauses or resumes by flipping Time.timeScale; any value other than 0 becomes 0, and 0
	/// becomes 1.
	/// </summary>
	public void showSettings()
	{
		settingsPanel.SetActive(!settingsPanel.activeSelf);
		Time.timeScale = Time.timeScale == 0 ? 1 : 0;
	}

	public void quitGame()
	{
		Application.Quit();
	}

	IEnumerator cc()
	{
		yield return new WaitForSeconds(1);
		canvass.SetActive(true);
	}

	IEnumerator fadeOutTitle()
	{
		yield return new WaitForSeconds(2);
		titleText.GetComponent<Text>().CrossFadeAlpha(0, 1, false);
	}

	public void scoreBtn()
	{
		scorePanel.SetActive(!scorePanel.activeSelf);
	}

	public void closeQuitPanel()
	{
		quitPanel.SetActive(false);
	}
	/// <summary>
	/// Handles, in order, the back key, the weapon-4 zoom toggle, a finished touch keyboard and the
	/// post-win countdown.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
			quitPanel.SetActive(true);
        }
		// Acts on button release: the first release shows scope2, the next shows scope3 again.
		if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Zoom") && weapon == 4)
		{
			if (toggle)
			{
				toggle = false;
				scope3.SetActive(true);
				scope2.SetActive(false);
			}
			else
			{
				toggle = true;
				scope3.SetActive(false);
				scope2.SetActive(true);
			}
		}

		// A keyboard opened by chat is polled until done; an empty text sends nothing and keeps
		// the reference, so only a non-empty send or a new chat call clears it.
		if (keyboard != null && keyboard.done && keyboard.text != string.Empty)
		{
			string message = "<color=lime>" + PhotonNetwork.player.name + ":</color> " + keyboard.text;

			// The RPC goes to All, including this client, which is how the sender sees its own
			// line.
			photonView.RPC("ChatMessage_RPC", PhotonTargets.All, message);
			keyboard = null;
		}

		if (gameOver){
			timeLeft -= Time.deltaTime;
			restarting.gameObject.SetActive (true);
			// Shows the rounded remaining time, e.g. 14.6 seconds shows 15.
			restarting.text = "Restarting in: " + Mathf.Round (timeLeft);
			// Once the countdown drops below zero the round resets; gameOver is cleared after
			// StartSpawnProcess, but SpawnPlayer checks it only after its 1 second wait, by which
			// time it is false.
			if (timeLeft < 0) {
				GameObject[] players;
				players = GameObject.FindGameObjectsWithTag("Player");
	 
				foreach(var player in players){
					PhotonNetwork.Destroy(player);
				}
				PhotonNetwork.player.SetScore(0);

				StartSpawnProcess(1);
				scorePanel.SetActive(false);
				winner.SetActive(false);
				restarting.gameObject.SetActive (false);
				gameOver = false;
				timeLeft = 15;
			}
		}
	}

	/// <summary>
	/// Restores the unzoomed scope state and closes the button handler's zoom; it runs on a win and
	/// from PlayerNetworkMover when a weapon-4 player dies.
	/// </summary>
	public void closeZoom()
	{
		toggle = false;
		scope3.SetActive(true);
		scope2.SetActive(false);
		bh.closeZoom();
	}

	public void LeaveRoom()
	{
		PhotonNetwork.player.SetScore(0);
		// Set back to 1 because showSettings may have left the game paused at 0; the lobby loads
		// later, from OnLeftRoom.
		Time.timeScale = 1;
		PhotonNetwork.LeaveRoom();
		sceneCamera.enabled = true;
	}

	private void OnLeftRoom()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("lobby");
	}

	/// <summary>
	/// Posts a join line and rebuilds the table so the new player appears.
	/// </summary>
	private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		GameObject go = Instantiate(messagePrefab);
		go.transform.SetParent(messageWindow.transform);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.GetComponent<Text>().text = newPlayer.name + " joined";

		ScoreChanged();
	}

	private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		GameObject go = Instantiate(messagePrefab);
		go.transform.SetParent(messageWindow.transform);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.GetComponent<Text>().text = otherPlayer.name + " left";

		ScoreChanged();
	}

	private void StartSpawnProcess(float respawnTime)
	{
		sceneCamera.enabled = true;
		// Started by string name with the delay as its argument; this method is also each spawned
		// player's RespawnMe handler.
		StartCoroutine("SpawnPlayer", respawnTime);
	}

	/// <summary>
	/// After the delay it quits if a match has ended; Random.Range with ints excludes the upper
	/// bound, so the index is always in range, though an empty spawnPoints array throws.
	/// </summary>
	private IEnumerator SpawnPlayer(float respawnTime)
	{
		yield return new WaitForSeconds(respawnTime);

		if (gameOver)
			yield break;

		int index = Random.Range(0, spawnPoints.Length);
		player = PhotonNetwork.Instantiate("FPSPlayer4", spawnPoints[index].position, spawnPoints[index].rotation, 0);

		// RespawnMe schedules the next spawn and SendNetworkMessage broadcasts the kill line, both
		// through this manager.
		player.GetComponent<PlayerNetworkMover>().RespawnMe += StartSpawnProcess;
		player.GetComponent<PlayerNetworkMover>().SendNetworkMessage += AddMessage;

		sceneCamera.enabled = false;

		// Publishing the ping triggers property-change rebuilds, and ScoreChanged shows the value
		// in the Death column.
		ExitGames.Client.Photon.Hashtable PlayerCustomProps = new ExitGames.Client.Photon.Hashtable();

		PlayerCustomProps["Ping"]     = PhotonNetwork.GetPing();
		PhotonNetwork.player.SetCustomProperties(PlayerCustomProps);
	}

	public void chat()
	{
		keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
	}

	private void AddMessage(string message)
	{
		photonView.RPC("AddMessage_RPC", PhotonTargets.All, message);
	}

	private void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		ScoreChanged();
	}

	/// <summary>
	/// Rebuilds the whole table from scratch, tints the local player's name, and shows each ping or
	/// "-" in the Death column.
	/// </summary>
	private void ScoreChanged()
	{
		// Remove all the previous child objects
		while (scoreList.transform.childCount > 0)
		{
			Transform c = scoreList.transform.GetChild(0);
			c.SetParent(null); // Become Batman
			Destroy(c.gameObject);
		}

		PhotonPlayer[] sortedPlayers = sortScores();
		for (int i = 0; i < sortedPlayers.Length; i++)
		{
			GameObject go = Instantiate(playerScoreEntryPrefab);
			go.transform.SetParent(scoreList.transform);
			go.transform.localScale = new Vector3(1, 1, 1);

			go.transform.Find("Name").GetComponent<Text>().text = sortedPlayers[i].name;
			if (sortedPlayers[i].isLocal)
			{
				go.transform.Find("Name").GetComponent<Text>().color = new Color(234f / 255f, 210f / 255f, 17f / 255f);
			}
			go.transform.Find("Score").GetComponent<Text>().text = sortedPlayers[i].GetScore().ToString();

			//win
			if (sortedPlayers[i].GetScore() == killToWin && !gameOver)
			{
				GameObject[] players;
				players = GameObject.FindGameObjectsWithTag("Player");
				for (int x = 0; x < players.Length; x++)
				{
					players[x].SendMessage("FinishGame");
				}
				scorePanel.SetActive(true);
				sceneCamera.enabled = true;
				winner.SetActive (true);
				winner.GetComponent<Text> ().text = "Winner " + sortedPlayers[i].name;
				gameOver = true;

				if (weapon == 4)
				{
					closeZoom();
				}
				// The local score is added to the lifetime kill count whoever won; wincount grows
				// by 1 only when the winner is this client.
				int killcount = PlayerPrefs.GetInt("killcount");
				PlayerPrefs.SetInt("killcount", killcount + PhotonNetwork.player.GetScore());
				int wincount = PlayerPrefs.GetInt("wincount");
				int win = sortedPlayers[i].isLocal ? 1 : 0;
				PlayerPrefs.SetInt("wincount", wincount + win);
			}

			if (sortedPlayers[i].customProperties["Ping"] != null)
			{
				go.transform.Find("Death").GetComponent<Text>().text = sortedPlayers[i].customProperties["Ping"].ToString();
			}
			else
			{
				go.transform.Find("Death").GetComponent<Text>().text = "-";
			}
		}
	}

	/// <summary>
	/// Copies the player list and orders it by descending score; OrderByDescending is stable, so
	/// tied players keep playerList order.
	/// </summary>
	public PhotonPlayer[] sortScores()
	{
		PhotonPlayer[] tempArray = new PhotonPlayer[PhotonNetwork.playerList.Length];
		System.Array.Copy(PhotonNetwork.playerList, tempArray, PhotonNetwork.playerList.Length);

		return tempArray.OrderByDescending(score => score.GetScore()).ToArray();
	}

	/// <summary>
	/// Runs on every client for kill lines from AddMessage; lines are only appended, never removed.
	/// </summary>
	[PunRPC]
	private void AddMessage_RPC(string message)
	{
		GameObject go = Instantiate(messagePrefab);
		go.transform.SetParent(messageWindow.transform);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.GetComponent<Text>().text = message;
	}

	[PunRPC]
	private void ChatMessage_RPC(string message)
	{
		GameObject go = Instantiate(chatPrefab);
		go.transform.SetParent(chatWindow.transform);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.GetComponent<Text>().text = message;
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}

	/// <summary>
	/// Finds the target by scene name, so every client needs an object with that exact name, or the
	/// lookup is null and this throws; it is hidden, not destroyed.
	/// </summary>
	[PunRPC]
	public void booom(string name)
	{
		GameObject go = GameObject.Find(name);

		Instantiate(explosion, go.transform.position, go.transform.rotation);

		if (_as != null)
		{
			_as.PlayOneShot(_clip);
		}

		StartCoroutine(showBarrel(go));
		go.GetComponent<Renderer>().enabled = false;
		go.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// After 10 seconds makes the object visible and solid again and resets its Barrel health.
	/// </summary>
	IEnumerator showBarrel(GameObject go)
	{
		yield return new WaitForSeconds(10f);
		go.GetComponent<Renderer>().enabled = true;
		go.GetComponent<BoxCollider>().enabled = true;
		go.GetComponent<Barrel>().fullHealth();
	}
	/// <summary>
	/// Reactivates the given object after 30 seconds.
	/// </summary>
	IEnumerator showAmmo(GameObject gO)
	{
		yield return new WaitForSeconds(30f);
		gO.SetActive(true);
	}

	/// <summary>
	/// para[0] is the character and para[1] the weapon; unlike Start, each branch has an else, so
	/// controls from the previous choice are turned back off.
	/// </summary>
	public void characterChanged(int[] para)
	{
		character = para[0];
		weapon = para[1];
		bh.setWeapon(weapon);
		if (weapon == 2 || weapon == 3 || weapon == 4 || weapon == 6)
		{
			scope.SetActive(false);
			scope3.SetActive(true);
		}
		else if (weapon == 7)
		{
			scope.SetActive(false);
			scope3.SetActive(false);
		}
		else
		{
			scope.SetActive(true);
			scope3.SetActive(false);
		}
		if (weapon == 4)
		{
			run.SetActive(false);
			zoom.SetActive(true);
		}
		else
		{
			run.SetActive(true);
			zoom.SetActive(false);
		}
		if (character == 16)
		{
			powerup.SetActive(true);
		}
		else
		{
			powerup.SetActive(false);
		}
	}
}
