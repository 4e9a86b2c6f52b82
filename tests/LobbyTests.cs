using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// The lobby, through the lobby scene of the example.
public class LobbyTests
{
	[Fact]
	public void StartConnectsRestoresSettingsAndAsksForANickname()
	{
		G.Start(false);
		// Set before the scene loads, so the lobby's start reads them.
		PlayerPrefs.SetFloat("SFXVol", -3f);
		PlayerPrefs.SetInt("Quality", 2);
		EngineHost.LoadScene("lobby");
		EngineHost.Step(Session.frame);
		// The state text is checked after a single frame, before any connection completes.
		Assert.Equal("ConnectingToMasterserver", G.Text("ConnectionText"));
		G.Do("wait 0.1");
		Assert.Equal("JoinedLobby", G.Text("ConnectionText"));
		Assert.NotNull(G.Find("PlayButton"));
		Assert.NotNull(G.Find("NicknamePanel"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		float sfx;
		G.Find("LobbyNetworkManager").GetComponent<LobbyNetworkManager>().masterMixer.GetFloat("SFXVol", out sfx);
		Assert.Equal(-3f, sfx);
		G.Do("type NicknameField Ann", "click NicknameOk", "click PlayButton");
		Assert.StartsWith("Room", G.Text("RoomName"));
		G.Do("click CreateButton", "wait 0.3");
		Assert.Equal("Ann", PhotonNetwork.player.name);
	}

	[Fact]
	public void AnUnsavedNicknameIsARandomPlayerAndTheFirstRunPanelShowsOnce()
	{
		G.Start(false);
		// A saved first-run flag keeps the nickname panel shut, and with no saved name the player
		// gets a generated one.
		PlayerPrefs.SetInt("firstnamecheck", 1);
		EngineHost.LoadScene("lobby");
		G.Do("wait 0.1", "click PlayButton", "click CreateButton", "wait 0.3");
		Assert.Null(G.Find("NicknamePanel"));
		Assert.Matches("^Player[0-9]+$", PhotonNetwork.player.name);
	}

	[Fact]
	public void ANarrowScreenMovesTheCameraAndUsesTheSecondPanel()
	{
		G.Start(false);
		// 1024 by 768 is narrow enough for the second panel and the moved camera.
		EngineHost.SetScreen(1024, 768);
		EngineHost.LoadScene("lobby");
		Assert.Null(G.Find("LeftPanel"));
		Assert.NotNull(G.Find("LeftPanel2"));
		Assert.Equal(new Vector3(-1.61f, 1.898f, 4.65f), Camera.main.transform.localPosition);
	}

	[Fact]
	public void NicknameRefusesEmptyAndThePlaceholder()
	{
		G.Start();
		// An empty field is refused and the refusal text is put into the field itself.
		G.Do("wait 0.1", "type NicknameField", "click NicknameOk");
		Assert.Equal("Enter Valid Nickname!", G.Text("NicknameField"));
		// After 1.6 seconds the field falls back to its placeholder text.
		G.Do("wait 1.6");
		Assert.Equal("Nickname", G.Text("NicknameField"));
		// The placeholder text "Nickname" is refused too.
		G.Do("click NicknameOk");
		Assert.Equal("Enter Valid Nickname!", G.Text("NicknameField"));
		G.Do("type NicknameField Zed", "click NicknameOk");
		Assert.Null(G.Find("NicknamePanel"));
		Assert.Equal("Zed", PlayerPrefs.GetString("playerName"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstnamecheck"));
	}

	[Fact]
	public void CreateRoomTakesTheChoicesAndLoadsTheMap()
	{
		G.Lobby();
		G.Do("click PlayButton", "click JoinTab");
		Assert.Null(G.Find("CreateElements"));
		// Four clicks of Left1 take max players to 2; three of Right2 take kills to win to 40.
		G.Do("click CreateTab", "click Left1", "click Left1", "click Left1", "click Left1", "click Right2", "click Right2", "click Right2", "click Map4");
		Assert.Equal("2", G.Text("MaxPlayers"));
		Assert.Equal("40", G.Text("KillToWin"));
		Assert.Equal("bazar2", G.Find("Map4").GetComponent<Image>().overrideSprite.name);
		// Map1's sprite must read ware once Map4 is chosen.
		Assert.Equal("ware", G.Find("Map1").GetComponent<Image>().overrideSprite.name);
		G.Do("toggle PrivateToggle on", "type PasswordField pw", "type RoomName Mine", "click CreateButton", "wait 0.3");
		// Choosing Map4 loads scene main4.
		Assert.Equal("main4", EngineHost.currentScene);
		Assert.Equal(2, PhotonNetwork.room.maxPlayers);
		Assert.Equal("pw", PhotonNetwork.room.customProperties["password"]);
		Assert.Equal(40, PhotonNetwork.room.customProperties["kill"]);
		Assert.Equal(1, PlayerPrefs.GetInt("playgame"));
		Assert.Equal(1, PhotonNetwork.player.customProperties["Character"]);
		Assert.NotNull(PhotonNetwork.player.customProperties["Ping"]);
		Assert.Equal(1, PlayerPrefs.GetInt("last_weapon"));
	}

	[Fact]
	public void ATakenRoomNameShowsTheAlert()
	{
		G.Lobby();
		// Room fields: name, max players, map, visibility, password ("-" for none), kills, players
		// in it.
		G.Do("room Taken 4 1 public - 10 1", "click PlayButton", "type RoomName Taken", "click CreateButton", "wait 0.1");
		Assert.Equal("Create room failed. Try another room name.", G.Text("ErrorText"));
		G.Do("click CloseAlert");
		Assert.Null(G.Find("ErrorAlert"));
	}

	[Fact]
	public void TheRoomListShowsRoomsAndJoinsAPublicOne()
	{
		G.Lobby();
		G.Do("room Open 4 2 public - 10 1", "room Secret 4 3 private pw 10 2", "wait 0.1", "click PlayButton", "click JoinTab");
		// One player of four; map 2 shows as Labyrinth and loads main2 below.
		Assert.Equal("Open (1/4)", G.Text("RoomList/0/RoomName"));
		Assert.Equal("Labyrinth", G.Text("RoomList/0/MapName"));
		Assert.False(G.Find("RoomList/0/LockImage").GetComponent<Image>().enabled);
		// Only the private room shows the lock.
		Assert.True(G.Find("RoomList/1/LockImage").GetComponent<Image>().enabled);
		G.Do("click RoomList/0/JoinButton", "wait 0.3");
		Assert.Equal("main2", EngineHost.currentScene);
		Assert.Equal("Open", PhotonNetwork.room.name);
	}

	[Fact]
	public void APrivateRoomAsksThePassword()
	{
		G.Lobby();
		G.Do("room Secret 4 3 private pw 10 1", "wait 0.1", "click PlayButton", "click JoinTab", "click RoomList/0/JoinButton");
		G.Do("type PasswordField2 nope", "click CheckPassword");
		// The refusal goes into the field and, like the nickname, falls back to its placeholder
		// after 1.6 seconds.
		Assert.Equal("Wrong Password", G.Text("PasswordField2"));
		G.Do("wait 1.6");
		Assert.Equal("Password", G.Text("PasswordField2"));
		G.Do("type PasswordField2 pw", "click CheckPassword", "wait 0.3");
		Assert.Equal("main3", EngineHost.currentScene);
	}

	[Fact]
	public void AFullRoomShowsTheAlert()
	{
		G.Lobby();
		// Two players of two, so joining must fail and the lobby stays.
		G.Do("room Full 2 1 public - 10 2", "wait 0.1", "click PlayButton", "click JoinTab", "click RoomList/0/JoinButton", "wait 0.1");
		Assert.Equal("Join room failed. Try another room.", G.Text("ErrorText"));
		Assert.Equal("lobby", EngineHost.currentScene);
	}

	[Fact]
	public void FailureOrResumeShowsDisconnectedAndConnectsAgain()
	{
		G.Start(false);
		PhotonHost.SetNetwork(false);
		EngineHost.LoadScene("lobby");
		G.Do("wait 0.1");
		Assert.Equal("Disconnected", G.Text("ConnectionText"));
		// After 2 seconds without network the lobby shows it is trying again.
		G.Do("wait 2");
		Assert.Equal("Reconnecting...", G.Text("ConnectionText"));
		PhotonHost.SetNetwork(true);
		// Once the network is back, the lobby must rejoin within 5.1 seconds.
		G.Do("wait 5.1");
		Assert.Equal("JoinedLobby", G.Text("ConnectionText"));
		// Going to the background and back also drops the connection, which must come back within
		// 7.2 seconds.
		G.Do("network down", "network up", "pause", "resume");
		Assert.Equal("Disconnected", G.Text("ConnectionText"));
		G.Do("wait 7.2");
		Assert.Equal("JoinedLobby", G.Text("ConnectionText"));
	}

	[Fact]
	public void PanelsOpenAndClose()
	{
		G.Lobby();
		G.Do("click PlayButton");
		Assert.NotNull(G.Find("ServerWindow"));
		Assert.Null(G.Find("LeftPanel"));
		Assert.Equal("Character/Weapon", G.Text("PlayText"));
		G.Do("click PlayButton", "key Escape");
		Assert.NotNull(G.Find("LeftPanel"));
		Assert.NotNull(G.Find("QuitPanel"));
		G.Do("click CloseQuit", "click AchiButton");
		Assert.Null(G.Find("QuitPanel"));
		Assert.NotNull(G.Find("AchiPanel"));
		G.Do("click SettingsButton", "click MaxAchi");
		// MaxAchi sets the kill count to 1000, and DeletePrefs clears it.
		Assert.Equal(1000, PlayerPrefs.GetInt("killcount"));
		G.Do("click DeletePrefs");
		Assert.Equal(0, PlayerPrefs.GetInt("killcount"));
		G.Do("key Escape", "click ExitGame");
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void CharacterPickerLocksShowsThePriceAndBuys()
	{
		G.Lobby();
		G.Do("click Character17");
		Assert.Equal("PUMKI", G.Text("CharName"));
		Assert.NotNull(G.Find("GlowParticle"));
		// A locked character shows its price and takes away the play button.
		Assert.Equal("UNLOCK PUMKI $0.99", G.Text("CharacterText"));
		Assert.Null(G.Find("PlayButton"));
		G.Do("click ReturnCharacter");
		Assert.Equal("NINBO", G.Text("CharName"));
		// Marking the product paid lets the buy go through.
		StoreStandIn.MarkPaid("pumki");
		G.Do("click Character17", "click CharacterBuy", "click PlayButton", "click CreateButton", "wait 0.3");
		// A bought character keeps a char flag under its own number.
		Assert.Equal(1, PlayerPrefs.GetInt("char17"));
		Assert.Equal(17, PhotonNetwork.player.customProperties["Character"]);
	}

	[Fact]
	public void AchievementCharactersUnlockOnlyWithTheirFlag()
	{
		G.Lobby();
		// Character 29 can't be bought; its buy button stays.
		G.Do("click Character29", "click CharacterBuy");
		Assert.Equal("Unlocks with Achievements", G.Text("ErrorText"));
		Assert.NotNull(G.Find("CharacterBuy"));
	}

	[Fact]
	public void WeaponPickerUsesNegativePriceKeysAndItsAchievementAlerts()
	{
		G.Lobby();
		G.Do("click Weapon6");
		Assert.Equal("UNLOCK M247 $0.99", G.Text("WeaponText"));
		Assert.NotNull(G.Find("WeaponPreview/WeaponModel6"));
		Assert.Null(G.Find("WeaponPreview/WeaponModel1"));
		G.Do("click Weapon9", "click WeaponBuy");
		// The grenade needs the Green achievements; weapon 3 gives the general achievement
		// message.
		Assert.Equal("Complete <color=#A1EABAFF>Green</color> Achievements to Unlock GRENADE", G.Text("ErrorText"));
		G.Do("click Weapon3", "click WeaponBuy");
		Assert.Equal("Unlocks with Achievements", G.Text("ErrorText"));
		G.Buy("m16", "Weapon5", "WeaponBuy");
		Assert.Equal(1, PlayerPrefs.GetInt("weapon5"));
		Assert.NotNull(G.Find("PlayButton"));
	}

	[Fact]
	public void StoreKeepsOnePurchaserWithEveryPriceAndAnswersUnpaid()
	{
		G.Lobby();
		Purchaser p = Purchaser.instance;
		// Every product has a price once the store is set up.
		Assert.Equal(31, p.prices.Count);
		G.Do("click Character2", "click CharacterBuy");
		// An unpaid product gives the declined message and sets no flag.
		Assert.Equal("Purchase Failed\n\nPaymentDeclined", G.Text("ErrorText"));
		Assert.Equal(0, PlayerPrefs.GetInt("char2"));
		G.Do("click CloseAlert", "click Character1", "click PlayButton", "click CreateButton", "wait 0.3", "click SettingsButton", "click LeaveButton", "wait 0.2");
		Assert.Equal("lobby", EngineHost.currentScene);
		// Leaving a match and loading the lobby again must keep the same purchaser, not add a
		// second.
		Assert.Same(p, Purchaser.instance);
		Assert.Single(GameObject.FindGameObjectsWithTag("purchaser"));
	}

	[Fact]
	public void RestoreSetsFlagsOnAppleOnly()
	{
		G.Lobby();
		StoreStandIn.MarkPaid("tesla");
		G.Do("click SettingsButton", "click RestorePurchases");
		// Off Apple platforms, restoring sets no flag and shows no alert.
		Assert.Equal(0, PlayerPrefs.GetInt("weapon8"));
		Assert.Null(G.Find("ErrorAlert"));
		EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
		G.Do("click SettingsButton", "click RestorePurchases");
		// On iPhone the paid tesla sets weapon8.
		Assert.Equal(1, PlayerPrefs.GetInt("weapon8"));
		Assert.Equal("Restore finished", G.Text("ErrorText"));
		Assert.Null(G.Find("SettingsPanel"));
	}

	[Fact]
	public void LobbySettingsSaveAsTheyChange()
	{
		G.Lobby();
		G.Do("click SettingsButton");
		Assert.Equal(1f, G.Find("SensivitySlider").GetComponent<Slider>().value);
		Assert.Equal(2, G.Find("QualityDropdown").GetComponent<Dropdown>().value);
		// Dropdown entry 1 stores and applies quality level 2: entry plus one.
		G.Do("slide BgSlider -30", "slide SensivitySlider 2", "pick QualityDropdown 1");
		Assert.Equal(-30f, PlayerPrefs.GetFloat("BgVol", 0f));
		Assert.Equal(2f, PlayerPrefs.GetFloat("Sensivity", 0f));
		Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// Changing the nickname closes the settings and opens the nickname panel.
		G.Do("click ChangeNickname");
		Assert.NotNull(G.Find("NicknamePanel"));
		Assert.Null(G.Find("SettingsPanel"));
		G.Do("click SettingsButton", "click SaveAndExit");
		Assert.Null(G.Find("SettingsPanel"));
	}
}
