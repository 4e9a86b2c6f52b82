/*
 * Each test builds a fresh match or lobby scene, drives it with scripted steps and named remote
 * players, then checks UI text, object presence and player state. Many checks follow a wait step,
 * so they assert where the game must be after that much match time, and the waits add up within a
 * test. Scores, messages and health checks assume the local player is named Me. Together the tests
 * cover spawn, death, win and restart, chat, pickups, powers, settings and sent or received
 * network state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The match, through the match scenes of the example.
public class MatchTests
{
	[Fact]
	public void MatchStartSpawnsTheHudTitleTutorialAndScoreboard()
	{
		G.Match();
		Vector3 at = G.Me().transform.position;
		// The spawn is one of two points, x = -5 or x = 5; the 0.01 tolerance absorbs float drift,
		// so a spawn at x = 4.995 still passes.
		Assert.Contains(new[] { -5f, 5f }, x => Mathf.Abs(at.x - x) < 0.01f);
		// With no kill count chosen in a lobby, the title announces a 20-kill target.
		Assert.Equal("20 KILLS TO WIN", G.Text("TitleText"));
		// The default weapon shows the plain Scope and the run control, while the sniper's Scope3
		// and ZoomButton and the power's PowerupButton stay absent.
		Assert.NotNull(G.Find("Scope"));
		Assert.Null(G.Find("Scope3"));
		Assert.NotNull(G.Find("RunButton"));
		Assert.Null(G.Find("ZoomButton"));
		Assert.Null(G.Find("PowerupButton"));
		// The tutorial panel appears on this first match; PanelsQuitAndLeaveBackToTheLobby expects
		// it gone on a later one.
		Assert.NotNull(G.Find("GreenPanel"));
		// The title must be fully faded 3.5 seconds in, and the fire hint by 7.5 seconds, since
		// the two waits add up.
		G.Do("wait 3.5");
		Assert.Equal(0f, G.Alpha("TitleText"));
		G.Do("wait 4");
		Assert.Equal(0f, G.Alpha("FireInfo"));
		G.Do("click ScoreButton");
		// Row 0 of the scoreboard holds the local player with no kills yet.
		Assert.Equal("Me", G.Text("ScoreList/0/Name"));
		Assert.Equal("0", G.Text("ScoreList/0/Score"));
	}

	[Fact]
	public void PlayerSetUpFollowsCharacterAndWeapon()
	{
		G.Match("skelly", 2);
		PlayerNetworkMover me = G.Me().GetComponent<PlayerNetworkMover>();
		// skelly starts at 120% HP, above the usual 100.
		Assert.Equal("120%", G.Text("HP"));
		Assert.Equal("skin2", me.chChr.rend.sharedMaterial.name);
		Assert.True(me.chChr.melParticle.activeSelf);
		Assert.True(me.chWpn.Weapon1.activeSelf);
		// Only the local player gets working launcher, input, controller and camera, and its own
		// name label is hidden.
		Assert.True(me.launcher.enabled && me.basicInput.enabled && me.fpsCont.enabled && me.cam1.enabled);
		Assert.False(me.nameMesh.activeSelf);
		// A remote copy shows its name label, skin and weapon, but has launcher, controller and
		// camera disabled, so it cannot act or render from this client.
		PlayerNetworkMover bob = G.Remote("Bob", 11, 7, 0, 5).GetComponent<PlayerNetworkMover>();
		Assert.Equal("Bob", bob.nameMesh.GetComponent<TextMesh>().text);
		Assert.Equal("skin12", bob.chChr.rend.sharedMaterial.name);
		Assert.True(bob.chWpn.Weapon7.activeSelf);
		Assert.False(bob.launcher.enabled || bob.fpsCont.enabled || bob.cam1.enabled);
	}

	[Fact]
	public void DeathBreaksUpReportsTheKillerAndRespawns()
	{
		G.Match();
		G.Remote("Bob", 1, 1, 0, 5);
		GameObject body = G.Me();
		G.Do("rpc me GetShot 100 Bob");
		// 100 damage from Bob takes the player from 100% to 0%, tags the body Dead and strips its
		// CharacterController.
		Assert.Equal("0%", G.Text("HP"));
		Assert.Equal("Dead", body.tag);
		Assert.Null(body.GetComponent<CharacterController>());
		Assert.NotNull(G.Find("DeathCamera"));
		Assert.Equal("Bob killed Me", G.Text("MessageWindow/1"));
		G.Do("wait 3.1");
		// Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
		// would miss because the C# reference is still set; this checks the corpse is gone within
		// 3.1 seconds and a fresh player stands at 100%.
		Assert.True(body == null);
		Assert.Equal("100%", G.Text("HP"));
		// A scoreUp call from Bob naming Me raises Me's score by one.
		G.Do("rpc Bob scoreUp Me", "wait 0.1");
		Assert.Equal(1, PhotonNetwork.player.GetScore());
	}

	[Fact]
	public void ReachingTheKillCountWinsEndsPlayAndRestarts()
	{
		G.Lobby();
		// Left2 in the lobby lowers the kill target, so ten kills here are enough to win, against
		// 20 by default.
		G.Do("click PlayButton", "click Left2", "click CreateButton", "wait 0.3");
		G.Remote("Bob", 1, 1, 0, 5);
		for (int i = 0; i < 10; i++) G.Do("rpc Bob scoreUp Me");
		G.Do("wait 0.1");
		Assert.Equal("Winner Me", G.Text("Winner"));
		Assert.Equal("Me", G.Text("ScoreList/0/Name"));
		Assert.Equal("10", G.Text("ScoreList/0/Score"));
		// The winner's row is tinted, and its red channel must equal the float division 234f /
		// 255f exactly.
		Assert.Equal(234f / 255f, G.Find("ScoreList/0/Name").GetComponent<Text>().color.r);
		Assert.Equal("-", G.Text("ScoreList/1/Death"));
		// When play ends the winner loses control of movement.
		Assert.False(G.Me().GetComponent<PlayerNetworkMover>().fpsCont.enabled);
		// The win records 10 kills and 1 win in PlayerPrefs.
		Assert.Equal(10, PlayerPrefs.GetInt("killcount"));
		Assert.Equal(1, PlayerPrefs.GetInt("wincount"));
		// A later property change on Bob must not record the win again, so both counters stay at
		// 10 and 1.
		PhotonHost.Find("Bob").SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "Ping", 40 } });
		G.Do("wait 0.1");
		Assert.Equal(10, PlayerPrefs.GetInt("killcount"));
		Assert.Equal(1, PlayerPrefs.GetInt("wincount"));
		// About 14.5 seconds after the win a restart countdown shows, and 2 seconds later the
		// banner is gone, the score is back to 0 and control returns.
		G.Do("wait 14.4");
		Assert.StartsWith("Restarting in:", G.Text("Restarting"));
		G.Do("wait 2");
		Assert.Null(G.Find("Winner"));
		Assert.Equal(0, PhotonNetwork.player.GetScore());
		Assert.True(G.Me().GetComponent<PlayerNetworkMover>().fpsCont.enabled);
	}

	[Fact]
	public void JoiningAndLeavingAreAnnouncedAndScored()
	{
		G.Match();
		G.Remote("Bob", 1, 1, 0, 5);
		Assert.Equal("Bob joined", G.Text("MessageWindow/0"));
		G.Do("click ScoreButton");
		Assert.Equal(2, G.Find("ScoreList").transform.childCount);
		G.Do("leave Bob", "wait 0.1");
		Assert.Equal("Bob left", G.Text("MessageWindow/1"));
		Assert.Equal(1, G.Find("ScoreList").transform.childCount);
	}

	[Fact]
	public void ChatSendsTheKeyboardTextToAll()
	{
		G.Match();
		G.Do("click ChatButton", "keyboard hi all");
		// The sender's name is wrapped in a lime rich-text tag ahead of the message.
		Assert.Equal("<color=lime>Me:</color> hi all", G.Text("ChatWindow/0"));
	}

	[Fact]
	public void ABarrelExplodesOnOthersAndComesBack()
	{
		G.Match();
		GameObject bob = G.Remote("Bob", 1, 1, -5, 2);
		G.Stand(-5, -5);
		GameObject barrel = G.Find("Barrel1");
		G.Aim(barrel.transform.position);
		// The first two hits leave the barrel standing; the third hides its renderer and collider
		// and spawns an explosion.
		G.Fire();
		G.Fire();
		Assert.True(barrel.GetComponent<Renderer>().enabled);
		G.Fire();
		Assert.False(barrel.GetComponent<Renderer>().enabled || barrel.GetComponent<BoxCollider>().enabled);
		Assert.NotNull(G.Find("Explosion(Clone)"));
		// The blast leaves Bob with 4 to 6 health while the shooter keeps 100.
		Assert.InRange(G.Health(bob), 4f, 6f);
		Assert.Equal(100f, G.Health(G.Me()));
		// Ten seconds later the barrel is back, and one shot no longer destroys it, so its hit
		// count starts over.
		G.Do("wait 10");
		Assert.True(barrel.GetComponent<Renderer>().enabled);
		G.Fire();
		Assert.True(barrel.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void LadderClimbsForHalfASecond()
	{
		G.Match();
		GameObject me = G.Stand(0, 0);
		LadderScontroller ladder = me.GetComponent<LadderScontroller>();
		// Entering the ladder turns off gravity and the ladder collider and lifts the player above
		// y = 1.5; half a second later both come back on.
		G.Do("walk Ladder");
		Assert.False(me.GetComponent<Rigidbody>().useGravity || ladder.coll.enabled);
		Assert.True(me.transform.position.y > 1.5f);
		G.Do("wait 0.5");
		Assert.True(me.GetComponent<Rigidbody>().useGravity && ladder.coll.enabled);
	}

	[Fact]
	public void PickupsServeOnlyWhatIsNotFullAndReturn()
	{
		G.Match();
		// At full ammo and health both pickups stay in place.
		G.Do("walk AmmoPickup", "walk HealthPickup");
		Assert.NotNull(G.Find("AmmoPickup"));
		Assert.NotNull(G.Find("HealthPickup"));
		G.Fire();
		// After one shot, a reload and 20 damage, neither stat is full, so both pickups are taken
		// and restore 100% health and full ammo.
		G.Do("press ReloadButton", "release ReloadButton", "rpc me GetShot 20 Bob", "walk AmmoPickup", "walk HealthPickup", "wait 0.3");
		Assert.Null(G.Find("AmmoPickup"));
		Assert.Null(G.Find("HealthPickup"));
		Assert.Equal("100%", G.Text("HP"));
		Assert.True(G.Me().GetComponent<PlayerNetworkMover>().launcher.isAmmoFull());
		// The ammo pickup reappears within 30 seconds.
		G.Do("wait 30");
		Assert.NotNull(G.Find("AmmoPickup"));
	}

	[Fact]
	public void NinjaHidesUntilFiringOrFiveSeconds()
	{
		G.Match("ninja", 16);
		Assert.NotNull(G.Find("PowerupButton"));
		// Using the power covers the local screen with the gray overlay at alpha 1; pressing fire
		// ends it at once.
		G.Do("press PowerupButton", "release PowerupButton", "wait 0.4");
		Assert.Equal(1f, G.Alpha("GrayOverlay"));
		G.Do("press FireButton", "wait 0.4");
		Assert.Equal(0f, G.Alpha("GrayOverlay"));
		// Left unfired, the hiding still ends within 5.4 seconds.
		G.Do("release FireButton", "press PowerupButton", "release PowerupButton", "wait 5.4");
		Assert.Equal(0f, G.Alpha("GrayOverlay"));
		GameObject bob = G.Remote("Bob", 16, 1, 0, 5);
		// On a remote ninja, hiding moves Bob to layer 10 and shows the puff; Bob's fire returns
		// him to layer 0.
		G.Do("rpc Bob Invis", "wait 0.3");
		Assert.Equal(10, bob.layer);
		Assert.True(bob.GetComponent<PlayerNetworkMover>().puff.activeSelf);
		G.Do("rpc Bob Fire", "wait 0.1");
		Assert.Equal(0, bob.layer);
		// The local player's power must leave Bob's layer at 0, so each player's hiding stays
		// separate.
		G.Do("press PowerupButton", "release PowerupButton", "wait 0.4");
		Assert.Equal(0, bob.layer);
	}

	[Fact]
	public void DocRegenerates()
	{
		G.Match("doc", 13);
		// The 3-second wait is what lets regeneration show in the HP reading after 30 damage.
		G.Do("rpc me GetShot 30 Bob", "wait 3");
		Assert.Equal("73%", G.Text("HP"));
	}

	[Fact]
	public void SniperZoomTogglesAndClosesAtDeath()
	{
		G.Match(weapon: "sniper", wslot: 4);
		Camera cam = G.Me().GetComponent<PlayerNetworkMover>().cam1;
		// The sniper shows Scope3 and no run control; each zoom press and release toggles Scope2
		// and sets the field of view to 20.
		Assert.Null(G.Find("RunButton"));
		Assert.NotNull(G.Find("Scope3"));
		G.Do("press ZoomButton", "release ZoomButton");
		Assert.NotNull(G.Find("Scope2"));
		Assert.Equal(20f, cam.fieldOfView);
		G.Do("press ZoomButton", "release ZoomButton");
		Assert.Null(G.Find("Scope2"));
		// Dying with the zoom held must close the scope and reset the view to 60, and the release
		// after death must not reopen it.
		G.Do("press ZoomButton", "release ZoomButton", "press ZoomButton", "rpc me GetShot 200 Bob", "release ZoomButton");
		Assert.Null(G.Find("Scope2"));
		Assert.Equal(60f, cam.fieldOfView);
	}

	[Fact]
	public void InMatchSettingsAndCharacterSelection()
	{
		G.Lobby();
		// Buying the sniper into Weapon4 makes it selectable later, while this match starts with
		// Weapon1.
		G.Buy("sniper", "Weapon4", "WeaponBuy");
		G.Do("click Weapon1", "click PlayButton", "click CreateButton", "wait 0.3", "click SettingsButton");
		// Opening settings pauses the game with timeScale 0.
		Assert.Equal(0f, Time.timeScale);
		G.Do("slide SfxSlider -20", "pick QualityDropdown 1", "slide SensivitySlider 2", "click CloseSettings");
		// The sfx slider is saved as SFXVol, and dropdown entry 1 yields quality level 2.
		Assert.Equal(-20f, PlayerPrefs.GetFloat("SFXVol", 0f));
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		GameObject me = G.Me();
		// Resetting rotation makes the drag check exact: with sensitivity 2, a 10-unit horizontal
		// drag must turn the player 20 degrees about up.
		me.transform.rotation = Quaternion.identity;
		G.Do("drag 10 0");
		Assert.True((Quaternion.AngleAxis(20, Vector3.up) * Vector3.forward - me.transform.forward).magnitude < 0.01f);
		G.Do("click CharacterSelectButton");
		Assert.Equal(0f, Time.timeScale);
		// Picking Weapon4 mid-match saves last_weapon 4 and shows the zoom button, and closing the
		// panel restores timeScale 1.
		G.Do("click Weapon4", "click CloseCharacterSelection");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(4, PlayerPrefs.GetInt("last_weapon"));
		Assert.NotNull(G.Find("ZoomButton"));
		// Within 2.1 seconds the old player is replaced, and the new one's owner advertises Weapon
		// 4.
		G.Do("wait 2.1");
		Assert.True(me == null);
		Assert.Equal(4, G.Me().GetComponent<PhotonView>().owner.customProperties["Weapon"]);
	}

	[Fact]
	public void PanelsQuitAndLeaveBackToTheLobby()
	{
		G.Match();
		G.Do("click ScoreButton");
		Assert.NotNull(G.Find("ScorePanel"));
		// With the scoreboard closed, Escape opens the quit panel.
		G.Do("click ScoreButton", "key Escape");
		Assert.Null(G.Find("ScorePanel"));
		Assert.NotNull(G.Find("QuitPanel"));
		// Leaving through settings loads the lobby and unpauses.
		G.Do("click CloseQuit", "click SettingsButton", "click LeaveButton", "wait 0.2");
		Assert.Equal("lobby", EngineHost.currentScene);
		Assert.Equal(1f, Time.timeScale);
		G.Do("click PlayButton", "click CreateButton", "wait 0.3");
		// The second match shows no tutorial panel, and Escape then QuitGame asks the engine to
		// quit.
		Assert.Null(G.Find("GreenPanel"));
		G.Do("key Escape", "click QuitGame");
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void RemoteStateIsSentAndReceived()
	{
		G.Match();
		GameObject me = G.Stand(2, 3);
		G.Do("wait 0.1");
		object[] sent = PhotonHost.Sent(G.Me().GetComponent<PhotonView>());
		// Element 0 of the sent state is the position, with y at 1 after standing at (2, 3), and
		// element 3 is health.
		Assert.Equal(new Vector3(2, 1, 3), (Vector3)sent[0]);
		Assert.Equal(100f, sent[3]);
		GameObject bob = G.Remote("Bob", 1, 1, 0, 5);
		// A received state for Bob moves his copy to (3, 1, 4) within a second and sets his health
		// to 55.
		G.Do("state Bob 3 1 4 55", "wait 1");
		Assert.True((bob.transform.position - new Vector3(3, 1, 4)).magnitude < 0.01f);
		Assert.Equal(55f, G.Health(bob));
	}
}
