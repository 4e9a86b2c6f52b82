/*
 * Runs the pre-game lobby: it connects to Photon, keeps a connection label updated, lets the
 * player pick a nickname, map, player cap, kill target and privacy, and lists open rooms with join
 * buttons. Created rooms carry map, private, password and kill as lobby-visible custom properties,
 * which the room list and join path read back by casting. Joining, either directly or after a
 * password match, ends in OnJoinedRoom, which saves stats and choices, publishes character and
 * weapon, and loads the scene for mapSelected. Failed connections and returns from the background
 * go through ConnectionTimeout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Audio;

public class LobbyNetworkManager : MonoBehaviour {

	[SerializeField] Text connectionText;
	[SerializeField] GameObject serverWindow;

	[SerializeField] InputField roomName;
	public GameObject roomListScroll;
	public GameObject roomListPrefab;

	private bool propertiesChanged;
	public GameObject playBtn;
	private bool playVal = false;

	public GameObject leftPanel;
	public AudioMixer masterMixer;
	public GameObject leftPanel2;

	private GameObject activePanel;
	public GameObject errorAlert;
	public InputField errorText;

	private bool pauseStat = false;
	public Button joinTab;
	public Button createTab;
	public GameObject createElements;
	public GameObject joinElements;

	private string nickname;
	public GameObject passField;
	public Text maxPlayers;
	public Text killToWin;

	public Sprite laby;
	public Sprite ware;
	public Sprite laby2;
	public Sprite ware2;
	public Sprite ramp;
	public Sprite ramp2;
	public Sprite bazar;
	public Sprite bazar2;

	public Button m1;
	public Button m2;
	public Button m3;
	public Button m4;

	public GameObject nicknamePanel;
	public InputField nicknameField;
	public GameObject settingsPanel;

	private bool privateRoom = false;
	public InputField passwordField;
	public InputField passwordField2;
	public GameObject passwordPanel;

	public GameObject AchiPanel;
	public GameObject settingsBtn;
	public GameObject lockedPanel;

	public GameObject quitPanel;
	public GameObject purchaser;
	public ChangeCharacter changeCharacter;
	public ChangeWeapon changeWeapon;

	private int character = 1;
	private int weapon = 1;

	/// <summary>
	/// True while no reconnect is in progress; ConnectionTimeout clears it so overlapping calls do
	/// nothing and UpdateConnectionString stops overwriting the status text.
	/// </summary>
	private bool timeout = true;
	private int mapSelected = 1;
	private string passwordToCheck = string.Empty;

	private string roomToJoin = string.Empty;
	
	/// <summary>
	/// Player caps offered; the starting maxIndex of 3 selects 8, and left1/right1 keep the index
	/// within 0..3.
	/// </summary>
	private int[] maxArray = new int[]{2,4,6,8};
	private int maxIndex = 3;

	/// <summary>
	/// Kill targets; the starting killIndex of 1 selects 20.
	/// </summary>
	private int[] killArray = new int[]{10,20,30,40}; 
	private int killIndex = 1;

	void Awake()
	{
		activePanel = leftPanel;
		Debug.Log("AAA "+Camera.main.aspect);
		// Narrower screens, such as 4:3 at about 1.33, move the camera and switch to the alternate
		// left panel, which playButton then toggles.
		if(Camera.main.aspect < 1.6)
		{
			Camera.main.transform.localPosition = new Vector3(-1.61f,1.898f,4.65f);
			leftPanel.SetActive(false);
			leftPanel2.SetActive(true);
			activePanel = leftPanel2;
		}

		// The Purchaser is created only when none exists, and this scene's UI references are then
		// handed to it.
		if (Purchaser.instance == null) {
			Instantiate(purchaser);
		}
		Purchaser p = GameObject.FindGameObjectWithTag ("purchaser").GetComponent<Purchaser> ();
		p.getReferences2 (changeCharacter, changeWeapon, errorAlert, errorText,settingsPanel);
	}

	// Use this for initialization
	void Start () {
		// Restores the saved mixer volumes and quality, using -10, -15 and level 4 when nothing is
		// saved.
		masterMixer.SetFloat("SFXVol", PlayerPrefs.GetFloat("SFXVol",-10f));
		masterMixer.SetFloat("BgVol", PlayerPrefs.GetFloat("BgVol",-15f));
		QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality",4), true);
		PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
		PhotonNetwork.ConnectUsingSettings ( "1.0" );
		StartCoroutine("UpdateConnectionString");
		// A saved name is used if present; otherwise a random one such as Player417 stands until
		// okPressed stores a chosen one.
		if(PlayerPrefs.GetString("playerName")!=string.Empty)
		{
			nickname = PlayerPrefs.GetString("playerName");
		}else{
			nickname = "Player"+UnityEngine.Random.Range(0,1000);
		}

		// The nickname panel keeps appearing until okPressed sets firstnamecheck to 1.
		if(PlayerPrefs.GetInt("firstnamecheck",0)==0)
		{
			nicknamePanel.SetActive(true);
		}
		roomName.text = "Room"+UnityEngine.Random.Range(0,1000);
	}

	public void deletePrefs()
	{
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Overwrites the playgame, killcount and wincount counters; playgame is the same counter that
	/// OnJoinedRoom increments.
	/// </summary>
	public void maxAchi()
	{
		PlayerPrefs.SetInt("playgame",30);
		PlayerPrefs.SetInt("killcount",1000);
		PlayerPrefs.SetInt("wincount",50);
	}

	public void AchiPressed()
	{
		AchiPanel.SetActive(!AchiPanel.activeSelf);
	}

	public void joinTabPressed()
	{
		createTab.image.color = new Color(0,0,0,1);
		joinTab.image.color = new Color(44f/255f,111f/255f,189f/255f,1f);
		createElements.SetActive(false);
		joinElements.SetActive(true);
	}

	public void createTabPressed()
	{
		createTab.image.color = new Color(44f/255f,111f/255f,189f/255f,1f);
		joinTab.image.color = new Color(0,0,0,1);
		createElements.SetActive(true);
		joinElements.SetActive(false);
	}

	public void left1()
	{
		maxIndex--;
		if(maxIndex<0)
		{
			maxIndex = 0;
		}
		maxPlayers.text = maxArray[maxIndex].ToString();
	}

	public void right1()
	{
		maxIndex++;
		if(maxIndex>3)
		{
			maxIndex = 3;
		}
		maxPlayers.text = maxArray[maxIndex].ToString();
	}

	public void left2()
	{
		killIndex--;
		if(killIndex<0)
		{
			killIndex = 0;
		}
		killToWin.text = killArray[killIndex].ToString();
	}

	public void right2()
	{
		killIndex++;
		if(killIndex>3)
		{
			killIndex = 3;
		}
		killToWin.text = killArray[killIndex].ToString();
	}

	/// <summary>
	/// The flag is written into the room properties by CreateRoom; the password field is visible
	/// only for private rooms.
	/// </summary>
	public void toggleEvent(bool value)
	{
		privateRoom = value;
		if(value)
		{
			passField.SetActive(true);
		}else{
			passField.SetActive(false);
		}
	}

	/// <summary>
	/// Marks the chosen map by giving its button the alternate sprite and resetting the other
	/// three; a value outside 1..4 changes nothing.
	/// </summary>
	public void mapPressed(int m)
	{
		if(m == 1)
		{
			m1.image.overrideSprite = ware2;
			m2.image.overrideSprite = laby;
			m3.image.overrideSprite = ramp;
			m4.image.overrideSprite = bazar;
			mapSelected = 1;
		}else if(m == 2)
		{
			m1.image.overrideSprite = ware;
			m2.image.overrideSprite = laby2;
			m3.image.overrideSprite = ramp;
			m4.image.overrideSprite = bazar;
			mapSelected = 2;
		}else if(m == 3)
		{
			m1.image.overrideSprite = ware;
			m2.image.overrideSprite = laby;
			m3.image.overrideSprite = ramp2;
			m4.image.overrideSprite = bazar;
			mapSelected = 3;
		}else if(m == 4)
		{
			m1.image.overrideSprite = ware;
			m2.image.overrideSprite = laby;
			m3.image.overrideSprite = ramp;
			m4.image.overrideSprite = bazar2;
			mapSelected = 4;
		}

	}

	public void okPressed()
	{
		// Rejects empty input and both placeholder texts, so the warning message itself can never
		// be saved as a name.
		if(nicknameField.text == "Nickname" || nicknameField.text == string.Empty || nicknameField.text == "Enter Valid Nickname!")
		{
			nicknameField.text = "Enter Valid Nickname!";
			StartCoroutine(wrongNickname());
		}else{
			PlayerPrefs.SetInt("firstnamecheck",1);
			PlayerPrefs.SetString("playerName",nicknameField.text);
			nickname = nicknameField.text;
			nicknamePanel.SetActive(false);
		}
	}

	private IEnumerator wrongNickname()
	{
		yield return new WaitForSeconds(1.5f);
		nicknameField.text = "Nickname";
	}

	public void showSettings()
	{
		settingsPanel.SetActive(true);
	}

	void OnFailedToConnectToPhoton(DisconnectCause cause) {
    	Debug.Log("failed to connect");
	    StartCoroutine(ConnectionTimeout());
  	}

  	/// <summary>
  	/// While a retry runs, timeout is false and further calls return at once; each cycle shows
  	/// Disconnected for 2 s and Reconnecting... for 5 s before connecting again.
  	/// </summary>
  	IEnumerator ConnectionTimeout()
  	{
  		if(timeout)
  		{
  			timeout = false;
  			connectionText.text = "Disconnected";
  			yield return new WaitForSeconds(2f);
  			connectionText.text = "Reconnecting...";
  			yield return new WaitForSeconds(5f);
 			PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
			PhotonNetwork.ConnectUsingSettings ( "1.0" );
  			timeout = true;
  		}
  	}

  	public void changeClicked(int button)
  	{
  		
  	}

  	public void weaponChangeClicked(int button)
  	{
  		
  	}

  	public void changeClicked2(int button)
  	{
  		character = button;
  		Debug.Log("Character "+character);
  	}

  	public void weaponChangeClicked2(int button)
  	{
  		weapon = button;
  		Debug.Log("Weapon "+weapon);
  	}

  	/// <summary>
  	/// Swaps between the server window and whichever left panel Awake chose, relabelling the button
  	/// for the next press.
  	/// </summary>
  	public void playButton()
  	{
  		if(!playVal)
  		{
  			serverWindow.SetActive(true);
	  		activePanel.SetActive(false);
	  		playVal = true;
	  		playBtn.GetComponentInChildren<Text>().text = "Character/Weapon";
  		}else{
  				serverWindow.SetActive(false);
		  		activePanel.SetActive(true);
		  		playVal = false;
		  		playBtn.GetComponentInChildren<Text>().text = "Play";
  		}
  		
  	}

  	/// <summary>
  	/// Updates the label every frame until OnJoinedRoom stops it; it is started by name because
  	/// StopCoroutine with a string only stops coroutines started that way.
  	/// </summary>
  	IEnumerator UpdateConnectionString () {
		while (true) {
			if(timeout)
			{
				connectionText.text = PhotonNetwork.connectionStateDetailed.ToString();
			}

			yield return null;

		}
	}

  	void OnJoinedLobby()
  	{
  		// The play button appears only after the lobby is joined and only if the locked panel is
  		// hidden.
  		if(!lockedPanel.activeSelf){
  			playBtn.SetActive(true);
  		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			quitPanel.SetActive(true);
		}
	}

	public void closeQuitPanel()
	{
		quitPanel.SetActive(false);
	}

	public void exitGame()
	{
		Application.Quit();
	}

	void OnReceivedRoomListUpdate()
    {
    	// Old entries are unparented before Destroy because Destroy is deferred; without this
    	// childCount would not drop and the loop would never end.
    	while(roomListScroll.transform.childCount>0)
    	{
    		Transform gO = roomListScroll.transform.GetChild(0);
    		gO.SetParent(null); 
    		Destroy(gO.gameObject);
    	}

    	RoomInfo[] tempList = PhotonNetwork.GetRoomList();
    	foreach(RoomInfo game in tempList)
    	{
    		ExitGames.Client.Photon.Hashtable roomP = game.customProperties;
			// Captured by the join listener below, so each button joins its own room.
			RoomInfo room = game;
			string mapName = string.Empty;
			// These casts need the room to carry the properties that CreateRoom sets; a map value
			// outside 1..4 leaves the map label empty.
			bool isPrivateRoom = (bool)roomP["private"];
			if((int)roomP["map"] == 1)
			{
				mapName = "Warehouse";
			}else if((int)roomP["map"] == 2){
				mapName = "Labyrinth";
			}else if((int)roomP["map"] == 3){
				mapName = "Ramp";
			}else if((int)roomP["map"] == 4){
				mapName = "Bazaar";
			}

    		GameObject temp = Instantiate(roomListPrefab);
    		temp.transform.SetParent(roomListScroll.transform);
    		temp.transform.localScale = new Vector3(1,1,1);
    		// Shows, for example, "Room12 (3/8)".
    		temp.transform.Find("RoomName").GetComponent<Text>().text = game.name+" ("+game.playerCount+"/"+game.maxPlayers+")";
    		temp.transform.Find("JoinButton").GetComponent<Button>().onClick.AddListener(() => JoinButtonClicked(room));
    		temp.transform.Find("MapName").GetComponent<Text>().text = mapName;
    		temp.transform.Find("LockImage").GetComponent<Image>().enabled = isPrivateRoom;
    	}
    }

    void JoinButtonClicked(RoomInfo room)
	{
    	// Stores the room's password, name and map for checkPassword and OnJoinedRoom; the map
    	// stored here decides which scene loads after joining.
    	ExitGames.Client.Photon.Hashtable roomP = room.customProperties;
		bool isPrivateRoom = (bool)roomP["private"];
		passwordToCheck = (string)roomP["password"];
		roomToJoin = room.name;
		mapSelected = (int)roomP["map"];
		if(isPrivateRoom)
		{
			passwordPanel.SetActive(true);
		}else{
			// A reconnect cycle starts if the client is not ready, but the join is still attempted
			// right away.
			if(!PhotonNetwork.connectedAndReady)
			{
		  		StartCoroutine(ConnectionTimeout());
		  	}
  			PhotonNetwork.player.name = nickname;
			PhotonNetwork.JoinRoom(room.name);
		}
	}

	public void checkPassword()
	{
		// Compares the typed text with the password read from the selected room's properties in
		// JoinButtonClicked.
		if(passwordToCheck == passwordField2.text)
		{
			if(!PhotonNetwork.connectedAndReady)
			{
		  	StartCoroutine(ConnectionTimeout());
		  	}
  			PhotonNetwork.player.name = nickname;
			PhotonNetwork.JoinRoom(roomToJoin);
		}else{
			passwordField2.text = "Wrong Password";
			StartCoroutine(wrongPassword());
		}
	}

	private IEnumerator wrongPassword()
	{
		yield return new WaitForSeconds(1.5f);
		passwordField2.text = "Password";
	}

	public void closePassword()
	{
		passwordPanel.SetActive(false);
	}

	void OnPhotonJoinRoomFailed()
  	{
  		showAlert("Join room failed. Try another room.");
  	}

	public void CreateRoom()
	{
		if(!PhotonNetwork.connectedAndReady)
		{
	  		StartCoroutine(ConnectionTimeout());
	  	}
  		PhotonNetwork.player.name = nickname;
		// The cap and kill target come from the current index selections, for example indexes 3
		// and 1 give 8 players and 20 kills.
		RoomOptions myRoomOptions = new RoomOptions() { isVisible = true, maxPlayers = (byte)maxArray[maxIndex] };
		// Listing these keys for the lobby is what lets OnReceivedRoomListUpdate and
		// JoinButtonClicked read them before joining.
		myRoomOptions.customRoomPropertiesForLobby = new string[]{"map", "private", "password", "kill" };
		myRoomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable() {
				{ "map", mapSelected },
				{ "private", privateRoom },
				{ "password", passwordField.text },
				{ "kill", killArray[killIndex]}
			};

		PhotonNetwork.CreateRoom(roomName.text, myRoomOptions, TypedLobby.Default);
	}

	void OnPhotonCreateRoomFailed()
	{
		showAlert("Create room failed. Try another room name.");
	}

	void showAlert(string message)
	{
		errorAlert.SetActive(true);
		errorText.text = message;
	}

	public void closeAlert()
	{
		errorAlert.SetActive(false);
	}

	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
        propertiesChanged = true;
    }
    
    void OnApplicationPause(bool pauseStatus) {
    	// Coming back to the foreground after a pause runs a reconnect cycle.
    	if(pauseStatus)
    	{
    		Debug.Log("Backgound");
    		pauseStat = true;
    	}else{
    		Debug.Log("Foregound");
    		if(pauseStat)
    		{
    			StartCoroutine(ConnectionTimeout());
    		}
    		pauseStat = false;
    	}
    }

	/// <summary>
	/// Runs after both creating and joining a room, so saved stats and choices are updated either
	/// way.
	/// </summary>
	void OnJoinedRoom () {
		int pgameCount = PlayerPrefs.GetInt("playgame");
		PlayerPrefs.SetInt("playgame",pgameCount+1);
  		PlayerPrefs.SetInt("last_character",character);
  		PlayerPrefs.SetInt("last_weapon",weapon);

		StopCoroutine("UpdateConnectionString");
		connectionText.text = string.Empty;
		// The score is reset and ping, character and weapon are published as player properties
		// before the level loads.
		ScoreExtensions.SetScore(PhotonNetwork.player,0);
		ExitGames.Client.Photon.Hashtable characterC = new ExitGames.Client.Photon.Hashtable();
         characterC["Ping"] = PhotonNetwork.GetPing();
		 characterC["Character"] = character;
		 characterC["Weapon"] = weapon;
         PhotonNetwork.player.SetCustomProperties(characterC, null, false);
		// Any mapSelected outside 1..4 loads no scene.
		if(mapSelected == 1)
		{
			PhotonNetwork.LoadLevel("main");
		}else if(mapSelected == 2){
			PhotonNetwork.LoadLevel("main2");
		}else if(mapSelected == 3)
		{
			PhotonNetwork.LoadLevel("main3");
		}else if(mapSelected == 4)
		{
			PhotonNetwork.LoadLevel("main4");
		}
	}
}
