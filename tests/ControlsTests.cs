using UnityEngine;
using Xunit;

// The player's controls: walking, running, jumping and their perks.
public class ControlsTests
{
	static float Walk(string button)
	{
		GameObject me = G.Stand(0, 0);
		if (button != null) G.Do("press " + button);
		// One second with the stick fully forward, so z is the walking speed per second.
		G.Do("stick 0 1", "wait 1", "stick 0 0");
		if (button != null) G.Do("release " + button);
		return me.transform.position.z;
	}

	static float Jump()
	{
		GameObject me = G.Stand(0, 0);
		G.Do("wait 0.2", "press JumpButton", "release JumpButton");
		float top = 0f;
		for (int i = 0; i < 60; i++)
		{
			G.Do("wait 0.034");
			top = System.Math.Max(top, me.transform.position.y);
		}
		// 60 waits of 0.034 make about 2 seconds, by which the jump must have landed back at y 1.
		Assert.InRange(me.transform.position.y, 0.99f, 1.01f);
		// The peak above standing height is the jump height.
		return top - 1f;
	}

	[Fact]
	public void SpeedAndJumpFollowTheCharactersPerks()
	{
		G.Match();
		Assert.InRange(Walk(null), 4.8f, 5.2f);
		Assert.InRange(Walk("RunButton"), 9.6f, 10.4f);
		Assert.InRange(Jump(), 1.4f, 1.7f);
		G.Match("girlie_girl", 20);
		Assert.InRange(Walk(null), 6.7f, 7.3f);
		G.Match("astronaut", 19);
		Assert.InRange(Jump(), 3.3f, 3.8f);
	}
}
