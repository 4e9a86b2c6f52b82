/*
 * Each test starts a match with a chosen character or weapon, places remote targets, fires, then
 * reads target health to check damage, clip size, reach or ammo use. Remote players start at 100
 * health, so each asserted value encodes how many hits landed and how hard.
 */
using UnityEngine;
using Xunit;

// The weapons and their rules, through the match scenes of the example.
public class WeaponTests
{
	[Fact]
	public void ShotsReachOtherPlayersAndARemoteCopyOnlyShows()
	{
		G.Match();
		GameObject bob = G.Remote("Bob", 1, 1, 0, 5);
		G.Stand(0, -5);
		G.Aim(bob.transform.position);
		G.Fire();
		// One default shot costs Bob 20 of his 100 health.
		Assert.Equal(80f, G.Health(bob));
		G.Stand(0, 10);
		G.Do("rpc Bob Fire");
		// Bob's fire shows his muzzle flash on this client yet leaves the local player at 100%.
		Assert.True(bob.GetComponent<PlayerNetworkMover>().launcher.muzzleFlash.activeSelf);
		G.Do("wait 0.2");
		Assert.Equal("100%", G.Text("HP"));
	}

	[Fact]
	public void AnEmptyClipDoesNotFireUntilReloaded()
	{
		G.Match();
		GameObject bob = G.Remote("Bob", 1, 1, 0, 5);
		// Raising Bob's health to 1000 keeps him alive through every shot here.
		G.Do("state Bob 0 1 5 1000");
		G.Stand(0, -5);
		G.Aim(bob.transform.position);
		for (int i = 0; i < 13; i++) G.Fire();
		// Thirteen shots land only 12 hits, 1000 - 240 = 760, so the clip holds 12; after a reload
		// the next shot lands.
		Assert.Equal(1000f - 12 * 20f, G.Health(bob));
		G.Do("press ReloadButton", "release ReloadButton");
		G.Fire();
		Assert.Equal(1000f - 13 * 20f, G.Health(bob));
	}

	[Fact]
	public void PerksChangeDamageAndClip()
	{
		G.Match("wizard_wade", 11);
		GameObject bob = G.Remote("Bob", 1, 1, 0, 5);
		G.Stand(0, -5);
		G.Aim(bob.transform.position);
		G.Fire();
		// wizard_wade's hit takes 28, leaving 72.
		Assert.Equal(72f, G.Health(bob));

		G.Match("captain_spacey", 10);
		bob = G.Remote("Bob", 1, 1, 0, 5);
		G.Do("state Bob 0 1 5 1000");
		G.Stand(0, -5);
		G.Aim(bob.transform.position);
		for (int i = 0; i < 25; i++) G.Fire();
		// captain_spacey's clip holds 24: 25 shots give 1000 - 480 = 520.
		Assert.Equal(1000f - 24 * 20f, G.Health(bob));
	}

	[Fact]
	public void TheSwordHurtsOnlyWhatIsInReachInFront()
	{
		G.Match(weapon: "katana", wslot: 7);
		// Bob at z = -3 and Cy at z = -7 are both 2 units from z = -5, so only facing separates
		// them: Bob in front takes 50, Cy behind none.
		GameObject bob = G.Remote("Bob", 1, 1, 0, -3);
		GameObject cy = G.Remote("Cy", 1, 1, 0, -7);
		G.Stand(0, -5);
		G.Fire();
		Assert.Equal(50f, G.Health(bob));
		Assert.Equal(100f, G.Health(cy));
	}

	[Fact]
	public void LightningHurtsWhileHeldAndUsesAmmo()
	{
		G.Match(weapon: "tesla", wslot: 8);
		GameObject bob = G.Remote("Bob", 1, 1, 0, 5);
		G.Do("state Bob 0 1 5 1000");
		LightningBolt bolt = G.Me().GetComponent<LightningBolt>();
		G.Stand(0, -5);
		G.Aim(bob.transform.position);
		G.Do("press FireButton", "wait 0.5");
		Assert.True(bolt.line.enabled);
		G.Do("release FireButton", "wait 0.5");
		Assert.False(bolt.line.enabled);
		// Half a second of holding deals 5 per tick, 25 to 35 in all, and uses ammo that the
		// pickup refills.
		Assert.InRange(G.Health(bob), 1000f - 7 * 5f, 1000f - 5 * 5f);
		Assert.False(bolt.isAmmoFull());
		G.Do("walk AmmoPickup");
		Assert.True(bolt.isAmmoFull());
	}
}
