// The engine's part of the game: the lobby and match scenes and the prefabs, built in code as the
// editor would have saved them. Art is blank placeholders. Every control calls the script method
// that the game's UI binds to it, and nothing else.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Register must run before any scene is loaded or any prefab is looked up. It fills skins and
/// mixer, which Lobby, Match and Player read later when the engine calls them as builders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Index 0 stays null. Slots 1 to 29 hold one material each, so a character number indexes the
	/// array directly and Character can fill mat1 to mat29 in one loop.
	/// </summary>
	static Material[] skins;
	/// <summary>
	/// One mixer instance per Register call. The lobby manager, the lobby settings and the match
	/// settings all get this same object.
	/// </summary>
	static AudioMixer mixer;

	public static void Register()
	{
		skins = new Material[30];
		for (int i = 1; i < 30; i++) skins[i] = new Material("skin" + i);
		mixer = new AudioMixer { name = "MasterMixer" };
		// Only the scene key differs between the four maps. Each of them calls Match, so all four
		// get the same layout.
		EngineHost.RegisterScene("lobby", Lobby);
		foreach (string map in new[] { "main", "main2", "main3", "main4" }) EngineHost.RegisterScene(map, Match);

		EngineHost.MakePrefab("Purchaser", () =>
		{
			GameObject g = new GameObject("Purchaser") { tag = "purchaser" };
			g.AddComponent<Purchaser>();
			return g;
		});
		// The child names RoomName, JoinButton, MapName and LockImage are the row layout.
		// JoinButton is built with no listener.
		EngineHost.MakePrefab("RoomEntry", () =>
		{
			Transform t = Obj("RoomEntry", null).transform;
			Label("RoomName", t, "");
			Btn("JoinButton", t, null);
			Label("MapName", t, "");
			Add<Image>("LockImage", t);
			return t.gameObject;
		});
		EngineHost.MakePrefab("Message", () => Label("Message", null, "").gameObject);
		EngineHost.MakePrefab("ChatMessage", () => Label("ChatMessage", null, "").gameObject);
		EngineHost.MakePrefab("ScoreEntry", () =>
		{
			Transform t = Obj("ScoreEntry", null).transform;
			Label("Name", t, "");
			Label("Score", t, "");
			Label("Death", t, "");
			return t.gameObject;
		});
		EngineHost.MakePrefab("Explosion", () => Obj("Explosion", null));
		// Passed as a delegate, so the player hierarchy is built by Player whenever the engine
		// makes this prefab.
		EngineHost.MakePrefab("FPSPlayer4", Player);
	}

	// ---- building blocks

	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		// The object is created at the root and then parented with worldPositionStays false, so
		// its local position stays at zero under the parent. Activation is set before Add<T>
		// attaches anything, so a component on an inactive object does not get Awake until the
		// object is shown.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text, bool active = true)
	{
		Text t = Add<Text>(name, parent, active);
		t.text = text;
		return t;
	}

	/// <summary>
	/// The Image sits beside the Button, as on an editor-made UI button. A null onClick leaves the
	/// button with no listener.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		Button b = Add<Button>(name, parent, active);
		b.gameObject.AddComponent<Image>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	static InputField Field(string name, Transform parent, string text)
	{
		InputField f = Add<InputField>(name, parent);
		f.text = text;
		return f;
	}

	/// <summary>
	/// The listener fires on every value change, including those made by Session's slide action. UI
	/// sliders clamp values into min to max.
	/// </summary>
	static Slider Slide(string name, Transform parent, float min, float max, UnityAction<float> onChange)
	{
		Slider s = Add<Slider>(name, parent);
		s.minValue = min;
		s.maxValue = max;
		s.onValueChanged.AddListener(onChange);
		return s;
	}

	static Dropdown Drop(string name, Transform parent, UnityAction<int> onChange)
	{
		Dropdown d = Add<Dropdown>(name, parent);
		d.onValueChanged.AddListener(onChange);
		return d;
	}

	/// <summary>
	/// virtualButton is the CrossPlatformInput button that the handler presses and releases.
	/// Scripts poll that name, for example Fire in SwordAttack and LightningBolt.
	/// </summary>
	static ButtonHandler Pad(string name, Transform parent, string virtualButton, bool active = true)
	{
		ButtonHandler b = Add<ButtonHandler>(name, parent, active);
		b.Name = virtualButton;
		return b;
	}

	// What the inspector sets, private [SerializeField] fields included.
	static void Set(object target, string field, object value)
	{
		// GetField finds instance fields of the target's own type, public or private. A misspelt
		// name makes GetField return null, and SetValue then throws NullReferenceException, so
		// every name passed here must match a field exactly.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// A character model with its skins, meshes and effects.
	static ChangeCharacter Character(GameObject host)
	{
		ChangeCharacter cc = host.AddComponent<ChangeCharacter>();
		cc.rend = host.AddComponent<SkinnedMeshRenderer>();
		// Fills mat1 to mat29 from the shared skins array, so the same Material objects are reused
		// by every character model.
		for (int i = 1; i < 30; i++) Set(cc, "mat" + i, skins[i]);
		// Each name is both the ChangeCharacter field name and the mesh name.
		foreach (string mesh in new[] { "microMale", "microFemale", "microFemaleJeansDouble", "microFemaleJeans", "microMaleWizard", "microMaleHalloween", "microFemaleJeansDoublePigtail", "microMaleSnowman", "microMaleElf", "microMaleSanta" })
			Set(cc, mesh, new Mesh(mesh));
		// The three effect objects start inactive under the model.
		cc.discoParticle = Obj("DiscoParticle", host.transform, false);
		cc.melParticle = Obj("MelParticle", host.transform, false);
		cc.glowParticle = Obj("GlowParticle", host.transform, false);
		return cc;
	}

	static ChangeWeapon Weapons(GameObject host)
	{
		ChangeWeapon cw = host.AddComponent<ChangeWeapon>();
		// Fills Weapon1 to Weapon9. Only WeaponModel1 starts active (i == 1), so slot 1 is the
		// model shown before any choice.
		for (int i = 1; i <= 9; i++) Set(cw, "Weapon" + i, Obj("WeaponModel" + i, host.transform, i == 1));
		return cw;
	}

	// The character and weapon buttons of a left panel.
	static GameObject Picker(string name, Transform parent, bool active, ChangeCharacter cc, ChangeWeapon cw)
	{
		GameObject panel = Obj(name, parent, active);
		for (int i = 1; i < 30; i++)
		{
			// n copies the loop variable. Lambdas capturing i itself would all share one variable
			// and see its value after the loop, which is 30 here and 10 in the weapon loop.
			int n = i;
			// Both pickers of a scene get the same cc and cw, so a button in either panel changes
			// the same model.
			Btn("Character" + n, panel.transform, () => cc.changeClicked(n));
		}
		for (int i = 1; i <= 9; i++)
		{
			int n = i;
			Btn("Weapon" + n, panel.transform, () => cw.ChangeClicked(n));
		}
		return panel;
	}

	// The lock panel, buy buttons, name and ability shared by both pickers.
	static void PickerUI(Transform parent, ChangeCharacter cc, ChangeWeapon cw, GameObject playBtn, GameObject errorAlert, InputField errorText)
	{
		// The locked panel and both buy buttons start hidden. Each buy button carries its own
		// price label as a child.
		GameObject locked = Obj("LockedPanel", parent, false);
		cc.characterBuy = Btn("CharacterBuy", locked.transform, cc.unlockCharacter, false).gameObject;
		cc.characterText = Label("CharacterText", cc.characterBuy.transform, "");
		cw.weaponBuy = Btn("WeaponBuy", locked.transform, cw.unlockWeapon, false).gameObject;
		cw.weaponText = Label("WeaponText", cw.weaponBuy.transform, "");
		Btn("ReturnCharacter", locked.transform, cc.returnOpenCharacter);
		Btn("ReturnWeapon", locked.transform, cw.returnOpenWeapon);
		cc.charName = Label("CharName", parent, "");
		cc.abil = Field("Ability", parent, "");
		// cc and cw share one locked panel, play button, alert and alert text, and each holds a
		// reference to the other.
		cc.lockedPanel = cw.lockedPanel = locked;
		cc.playBtn = cw.playBtn = playBtn;
		cc.cw = cw;
		cw.cc = cc;
		cc.errorAlert = cw.errorAlert = errorAlert;
		cc.alertDetail = cw.alertDetail = errorText;
	}

	// ---- the lobby

	static void Lobby()
	{
		// The lobby has this one camera tagged MainCamera.
		GameObject cam = Obj("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		LobbyNetworkManager lnm = Obj("LobbyNetworkManager", null).AddComponent<LobbyNetworkManager>();
		ChangeCharacter cc = Character(Obj("CharacterPreview", null));
		ChangeWeapon cw = Weapons(Obj("WeaponPreview", null));
		// The character and weapon previews are separate root objects. Both report to the same
		// LobbyNetworkManager.
		cc.lobbyNetworkMng = cw.lobbyNetworkMng = lnm;
		Transform canvas = Add<Canvas>("Canvas", null).transform;

		// connectionText, serverWindow, roomName, m1 to m4 and the map sprites go through Set,
		// because Set can also write private fields.
		Set(lnm, "connectionText", Label("ConnectionText", canvas, ""));
		// Play starts hidden. Its label is a child, so it shows and hides with the button.
		lnm.playBtn = Btn("PlayButton", canvas, lnm.playButton, false).gameObject;
		Label("PlayText", lnm.playBtn.transform, "Play");
		lnm.settingsBtn = Btn("SettingsButton", canvas, lnm.showSettings).gameObject;
		Btn("AchiButton", canvas, lnm.AchiPressed);
		lnm.AchiPanel = Obj("AchiPanel", canvas, false);
		lnm.leftPanel = Picker("LeftPanel", canvas, true, cc, cw);
		// LeftPanel starts shown and LeftPanel2 hidden. Both carry the full set of 29 character
		// and 9 weapon buttons.
		lnm.leftPanel2 = Picker("LeftPanel2", canvas, false, cc, cw);
		lnm.masterMixer = mixer;
		// lnm.purchaser gets the prefab object from FindPrefab, not an object placed in the scene.
		lnm.purchaser = EngineHost.FindPrefab("Purchaser");
		lnm.changeCharacter = cc;
		lnm.changeWeapon = cw;

		// The server window starts hidden. Inside it, the create elements are active and the join
		// elements are hidden, so the create view is the one on show when the window opens.
		GameObject server = Obj("ServerWindow", canvas, false);
		Set(lnm, "serverWindow", server);
		lnm.joinTab = Btn("JoinTab", server.transform, lnm.joinTabPressed);
		lnm.createTab = Btn("CreateTab", server.transform, lnm.createTabPressed);
		lnm.createElements = Obj("CreateElements", server.transform);
		Transform create = lnm.createElements.transform;
		Set(lnm, "roomName", Field("RoomName", create, ""));
		Btn("Left1", create, lnm.left1);
		Btn("Right1", create, lnm.right1);
		// The labels start at 8 and 20, and the Left and Right button pairs are wired next to
		// them.
		lnm.maxPlayers = Label("MaxPlayers", create, "8");
		Btn("Left2", create, lnm.left2);
		Btn("Right2", create, lnm.right2);
		lnm.killToWin = Label("KillToWin", create, "20");
		// Each sprite is written to the LobbyNetworkManager field of the same name.
		foreach (string s in new[] { "laby", "ware", "laby2", "ware2", "ramp", "ramp2", "bazar", "bazar2" }) Set(lnm, s, new Sprite(s));
		for (int i = 1; i <= 4; i++)
		{
			int n = i;
			// Each map button is stored in m1 to m4 and passes its own number, 1 to 4, to
			// mapPressed.
			Set(lnm, "m" + n, Btn("Map" + n, create, () => lnm.mapPressed(n)));
		}
		Add<Toggle>("PrivateToggle", create).onValueChanged.AddListener(lnm.toggleEvent);
		// PassField starts hidden, and the password field lives inside it.
		lnm.passField = Obj("PassField", create, false);
		lnm.passwordField = Field("PasswordField", lnm.passField.transform, "");
		Btn("CreateButton", create, lnm.CreateRoom);
		lnm.joinElements = Obj("JoinElements", server.transform, false);
		lnm.roomListScroll = Obj("RoomList", lnm.joinElements.transform);
		lnm.roomListPrefab = EngineHost.FindPrefab("RoomEntry");

		lnm.passwordPanel = Obj("PasswordPanel", canvas, false);
		// This field, like NicknameField, starts with placeholder text rather than empty.
		lnm.passwordField2 = Field("PasswordField2", lnm.passwordPanel.transform, "Password");
		Btn("CheckPassword", lnm.passwordPanel.transform, lnm.checkPassword);
		Btn("ClosePassword", lnm.passwordPanel.transform, lnm.closePassword);

		lnm.errorAlert = Obj("ErrorAlert", canvas, false);
		lnm.errorText = Field("ErrorText", lnm.errorAlert.transform, "");
		Btn("CloseAlert", lnm.errorAlert.transform, lnm.closeAlert);

		lnm.nicknamePanel = Obj("NicknamePanel", canvas, false);
		lnm.nicknameField = Field("NicknameField", lnm.nicknamePanel.transform, "Nickname");
		Btn("NicknameOk", lnm.nicknamePanel.transform, lnm.okPressed);

		GameObject settings = Obj("SettingsPanel", canvas, false);
		lnm.settingsPanel = settings;
		SettingsController2 sc2 = settings.AddComponent<SettingsController2>();
		sc2.masterMixer = mixer;
		sc2.settingsCanvas = settings;
		sc2.nicknamePanel = lnm.nicknamePanel;
		// Both volume sliders run from -80 to 0. Sensitivity runs from 0.1 to 3.
		sc2.sBg = Slide("BgSlider", settings.transform, -80f, 0f, sc2.setBgLvl);
		sc2.sSfx = Slide("SfxSlider", settings.transform, -80f, 0f, sc2.setSfxLvl);
		sc2.sensivitySlider = Slide("SensivitySlider", settings.transform, 0.1f, 3f, sc2.setSensivity);
		sc2.d = Drop("QualityDropdown", settings.transform, sc2.dropdownChanged);
		Btn("SaveAndExit", settings.transform, sc2.saveAndExit);
		Btn("ChangeNickname", settings.transform, sc2.changeNickName);
		// Purchaser.instance is read when the button is clicked, not when the lobby is built, so
		// it only has to exist by then.
		Btn("RestorePurchases", settings.transform, () => Purchaser.instance.RestorePurchases());
		Btn("DeletePrefs", settings.transform, lnm.deletePrefs);
		Btn("MaxAchi", settings.transform, lnm.maxAchi);

		lnm.quitPanel = Obj("QuitPanel", canvas, false);
		Btn("CloseQuit", lnm.quitPanel.transform, lnm.closeQuitPanel);
		Btn("ExitGame", lnm.quitPanel.transform, lnm.exitGame);

		// Must come after playBtn and errorAlert are created, because PickerUI stores those
		// references in cc and cw. Called earlier, it would store nulls.
		PickerUI(canvas, cc, cw, lnm.playBtn, lnm.errorAlert, lnm.errorText);
		// The locked panel exists only after PickerUI has run, so it is read back from cc here.
		lnm.lockedPanel = cc.lockedPanel;
	}

	// ---- a match: one layout serves the four maps

	static void Match()
	{
		GameObject sceneCam = Obj("SceneCamera", null);
		sceneCam.tag = "MainCamera";
		GameObject nmGo = Obj("NetworkManager", null);
		nmGo.AddComponent<PhotonView>();
		NetworkManager nm = nmGo.AddComponent<NetworkManager>();
		Set(nm, "sceneCamera", sceneCam.AddComponent<Camera>());
		nm._as = nmGo.AddComponent<AudioSource>();
		nm._clip = new AudioClip("explosion");
		nm.explosion = EngineHost.FindPrefab("Explosion");
		// Four spawn points on the corners of a 10 by 10 square at height 1. i=0 gives (-5,1,-5),
		// i=1 (5,1,-5), i=2 (-5,1,5) and i=3 (5,1,5).
		Transform[] spawns = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			spawns[i] = Obj("Spawn" + (i + 1), null).transform;
			spawns[i].position = new Vector3(i % 2 == 0 ? -5 : 5, 1, i < 2 ? -5 : 5);
		}
		Set(nm, "spawnPoints", spawns);

		// A box 100 by 1 by 100 centred at y -0.5, so its top face is at y 0, where the barrels
		// rest.
		BoxCollider floor = Add<BoxCollider>("Floor", null);
		floor.transform.position = new Vector3(0, -0.5f, 0);
		floor.size = new Vector3(100, 1, 100);
		for (int i = 1; i <= 2; i++)
		{
			GameObject barrel = Obj("Barrel" + i, null);
			barrel.transform.position = new Vector3(i == 1 ? -5 : 5, 0.5f, 0);
			barrel.AddComponent<BoxCollider>();
			barrel.AddComponent<MeshRenderer>();
			// Each barrel holds the NetworkManager's game object, not the component.
			barrel.AddComponent<Barrel>().nm = nmGo;
		}
		foreach (string item in new[] { "ladder", "ammo", "health" })
		{
			// Each pickup's tag is its lower-case item word. The ladder goes at x 0, the ammo at x
			// -10 and the health at x 10, all at height 1 and z 12.
			GameObject g = Obj(item == "ladder" ? "Ladder" : item == "ammo" ? "AmmoPickup" : "HealthPickup", null);
			g.tag = item;
			g.AddComponent<BoxCollider>();
			g.transform.position = new Vector3(item == "ladder" ? 0 : item == "ammo" ? -10 : 10, 1, 12);
		}

		Transform hud = Add<Canvas>("MainCanvas", null).transform;
		Label("HP", hud, "");
		nm.hurt = Add<Image>("Hurt", hud, false).gameObject;
		nm.grayOverlay = Add<Image>("GrayOverlay", hud, false).gameObject;
		nm.scope = Obj("Scope", hud);
		nm.scope2 = Obj("Scope2", hud, false);
		nm.scope3 = Obj("Scope3", hud, false);
		Set(nm, "titleText", Label("TitleText", hud, "").gameObject);
		nm.winner = Label("Winner", hud, "", false).gameObject;
		nm.restarting = Label("Restarting", hud, "", false);
		Set(nm, "messageWindow", Obj("MessageWindow", hud));
		Set(nm, "messagePrefab", EngineHost.FindPrefab("Message"));
		Set(nm, "chatWindow", Obj("ChatWindow", hud));
		Set(nm, "chatPrefab", EngineHost.FindPrefab("ChatMessage"));
		GameObject scorePanel = Obj("ScorePanel", hud, false);
		Set(nm, "scorePanel", scorePanel);
		Set(nm, "scoreList", Obj("ScoreList", scorePanel.transform));
		Set(nm, "playerScoreEntryPrefab", EngineHost.FindPrefab("ScoreEntry"));
		nm.greenPanel = Add<Image>("GreenPanel", hud, false).gameObject;
		// The object name upper-cases the first letter, so fireInfo becomes FireInfo. The field
		// written is the lower-case name, and every label starts hidden.
		foreach (string info in new[] { "fireInfo", "joystickInfo", "reloadInfo", "runInfo", "jumpInfo", "touchInfo" })
			Set(nm, info, Label(char.ToUpper(info[0]) + info.Substring(1), hud, "", false).gameObject);
		Pad("FireButton", hud, "Fire");
		Pad("ReloadButton", hud, "Reload");
		Pad("JumpButton", hud, "Jump");
		nm.run = Pad("RunButton", hud, "Run").gameObject;
		// The zoom pad is kept both as its ButtonHandler and as its object, and it starts hidden,
		// as does the powerup pad.
		nm.bh = Pad("ZoomButton", hud, "Zoom", false);
		nm.zoom = nm.bh.gameObject;
		nm.powerup = Pad("PowerupButton", hud, "Powerup", false).gameObject;
		Btn("ScoreButton", hud, nm.scoreBtn);
		Btn("ChatButton", hud, nm.chat);
		nm.canvass = hud.gameObject;

		Canvas touchCanvas = Add<Canvas>("TouchCanvas", null);
		TouchPad tp = Add<TouchPad>("TouchPad", touchCanvas.transform);

		SettingsController sc = Obj("Settings", null).AddComponent<SettingsController>();
		GameObject settingsCanvas = Obj("SettingsCanvas", null);
		Btn("SettingsButton", settingsCanvas.transform, nm.showSettings);
		Btn("CharacterSelectButton", settingsCanvas.transform, sc.openCharacterSelection);
		// The settings panel and the quit panel sit at the scene root, outside both canvases.
		nm.settingsPanel = Obj("SettingsPanel", null, false);
		Transform panel = nm.settingsPanel.transform;
		sc.sBg = Slide("BgSlider", panel, -80f, 0f, sc.setBgLvl);
		sc.sSfx = Slide("SfxSlider", panel, -80f, 0f, sc.setSfxLvl);
		sc.sensivitySlider = Slide("SensivitySlider", panel, 0.1f, 3f, sc.setSensivity);
		sc.d = Drop("QualityDropdown", panel, sc.dropdownChanged);
		Btn("LeaveButton", panel, nm.LeaveRoom);
		Btn("CloseSettings", panel, nm.showSettings);
		nm.quitPanel = Obj("QuitPanel", null, false);
		Btn("CloseQuit", nm.quitPanel.transform, nm.closeQuitPanel);
		Btn("QuitGame", nm.quitPanel.transform, nm.quitGame);

		// Both the selection screen and the model start hidden. Both pickers in it are hidden as
		// well.
		GameObject selection = Obj("CharacterSelection", null, false);
		GameObject model = Obj("Character", null, false);
		ChangeCharacter cc = Character(model);
		// Character and weapon components share one model object here, unlike the two separate
		// previews in the lobby.
		ChangeWeapon cw = Weapons(model);
		cc.sc = cw.sc = sc;
		sc.leftPanel = Picker("LeftPanel", selection.transform, false, cc, cw);
		sc.leftPanel2 = Picker("LeftPanel2", selection.transform, false, cc, cw);
		sc.errorAlert = Obj("ErrorAlert", selection.transform, false);
		sc.alertDetail = Field("ErrorText", sc.errorAlert.transform, "");
		// A locked choice hides the close button, as it hides Play in the lobby.
		GameObject close = Btn("CloseCharacterSelection", selection.transform, sc.closeCharacterSelection).gameObject;
		PickerUI(selection.transform, cc, cw, close, sc.errorAlert, sc.alertDetail);
		sc.masterMixer = mixer;
		sc.touchCanvas = touchCanvas;
		sc.characterSelectionCanvas = selection;
		sc.settingsCanvas = settingsCanvas;
		// Read from the HUD object, which Add<Canvas> created with a Canvas on it.
		sc.mainCanvas = hud.GetComponent<Canvas>();
		sc.CharacterCamera = Add<Camera>("CharacterCamera", null);
		sc.character = model;
		sc.characterSpace = Obj("CharacterSpace", null, false);
		sc.nm = nm;
		sc.tp = tp;
		sc.changeCharacter = cc;
		sc.changeWeapon = cw;
	}

	// ---- the player prefab

	static GameObject Player()
	{
		// The tag Player is what Session.LocalPlayer searches for.
		GameObject root = new GameObject("FPSPlayer4") { tag = "Player" };
		root.AddComponent<PhotonView>();
		PlayerNetworkMover pnm = root.AddComponent<PlayerNetworkMover>();
		pnm.charCont = root.AddComponent<CharacterController>();
		pnm.rigBody = root.AddComponent<Rigidbody>();
		// Gravity is off on the Rigidbody.
		pnm.rigBody.useGravity = false;
		root.AddComponent<ImpactReceiver>();
		// FirstPersonController, BasicInputExample, BasicLauncher and both cameras start disabled
		// here.
		pnm.fpsCont = root.AddComponent<FirstPersonController>();
		pnm.fpsCont.enabled = false;
		pnm.ladder = root.AddComponent<LadderScontroller>();
		pnm.basicInput = root.AddComponent<BasicInputExample>();
		pnm.basicInput.enabled = false;
		pnm.swordScript = root.AddComponent<SwordAttack>();
		pnm.lightningScript = root.AddComponent<LightningBolt>();
		pnm.audioSource = root.AddComponent<AudioSource>();
		pnm.poof = new AudioClip("poof");
		// A 1 by 2 by 1 box under the root, given to the ladder script along with the mover.
		pnm.ladder.coll = Add<BoxCollider>("LadderCollider", root.transform);
		pnm.ladder.coll.size = new Vector3(1, 2, 1);
		pnm.ladder.mover = pnm;

		pnm.karakter = Obj("Karakter", root.transform);
		pnm.karakter2 = Obj("Karakter2", pnm.karakter.transform);
		pnm.karakter2.AddComponent<Animator>();
		pnm.chChr = Character(pnm.karakter2);
		pnm.toonCharacterController = pnm.karakter2.AddComponent<ToonCharacterController>();
		pnm.toonCharacterController.head = Add<MeshRenderer>("Head", pnm.karakter2.transform).transform;
		// The head sits 0.8 above the model's origin, the same height as the first-person camera
		// below.
		pnm.toonCharacterController.head.localPosition = new Vector3(0, 0.8f, 0);

		pnm.fpc = Obj("FirstPersonCharacter", root.transform);
		pnm.fpc.transform.localPosition = new Vector3(0, 0.8f, 0);
		pnm.fpsCont.cameraTransform = pnm.fpc.transform;
		pnm.cam1 = pnm.fpc.AddComponent<Camera>();
		pnm.cam1.enabled = false;
		pnm.fpc.tag = "MainCamera";
		pnm.cam2 = Add<Camera>("WeaponCamera", pnm.fpc.transform);
		pnm.cam2.enabled = false;
		pnm.silah = Obj("Silah", pnm.fpc.transform);
		// The weapon models hang under Silah, a child of the camera object, so they follow where
		// the view points.
		pnm.chWpn = Weapons(pnm.silah);
		GameObject gun = Obj("Gun", pnm.fpc.transform);
		pnm.launcher = gun.AddComponent<BasicLauncher>();
		pnm.launcher.enabled = false;
		pnm.launcher.cam = pnm.cam1;
		pnm.launcher.muzzleFlash = Obj("MuzzleFlash", gun.transform, false);
		pnm.ladder.gunObject = gun;
		pnm.ladder.silah = pnm.launcher;
		pnm.ladder.lightning = pnm.lightningScript;
		pnm.basicInput.cam = pnm.cam1;
		// Weapon7 and Weapon8 can only be read after Weapons has filled them. The sword swings the
		// slot 7 model, and the bolt draws from the slot 8 model.
		pnm.swordScript.sword = pnm.chWpn.Weapon7;
		pnm.lightningScript.line = pnm.chWpn.Weapon8.AddComponent<LineRenderer>();
		// The line starts hidden, and LightningBolt.attack turns it on.
		pnm.lightningScript.line.enabled = false;
		pnm.lightningScript.muzzle = pnm.chWpn.Weapon8.transform;
		pnm.lightningScript.cam = pnm.cam1;

		pnm.nameMesh = Add<TextMesh>("NameMesh", root.transform).gameObject;
		pnm.puff = Obj("Puff", root.transform, false);
		// The death camera object starts inactive.
		pnm.deathCamera = Add<Camera>("DeathCamera", root.transform, false).gameObject;
		return root;
	}
}
