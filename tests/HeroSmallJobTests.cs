/*
 * Runs four small jobs, each as its own process, and checks what they print. They cover a smoke
 * puff that grows, spins and is pooled, and debris slowed once the hero is in the rift. They also
 * cover a swing driven by the hero's time with a damped spin, and a KO screen that flashes and
 * destroys itself.
 */
using Xunit;

public class HeroSmallJobTests {
	[Fact]
	public void BoucanePuffGrowsShrinksSpinsAndIsPooledAfterItsTurn() {
		var run = JobRunner.Run("boucanepuff", "frames=40");
		Assert.StartsWith("f6 scale 0.36", run["scale and angle"]);
		Assert.EndsWith("f30 scale 0.02 angle 3", run["scale and angle"]);
		Assert.Equal("at frame 33 (0.55 s)", run["pooled"]);
		Assert.Equal("True", run["next puff reuses it"]);
	}

	[Fact]
	public void DebrisStopsFallingAndSlowsDownWhenTheHeroEntersTheRift() {
		var run = JobRunner.Run("floatinspace", "portal=20");
		Assert.Equal("False", run["spawned in the rift"]);
		Assert.Equal("0,0,0", run["gravity"]);
		Assert.Equal("0.025", run["local time"]);
		var inRift = JobRunner.Run("floatinspace", "rift");
		Assert.Equal("True", inRift["spawned in the rift"]);
		Assert.Equal("0.025", inRift["local time"]);
	}

	[Fact]
	public void RotateBackAndForthSwingsOnTheHerosClockAndDampsTheSpin() {
		var run = JobRunner.Run("rotatebackandforth", "frequency=0.2", "amplitude=3", "vR=10");
		Assert.Equal("80, 68, 33, 31, -2, -53", run["angle every 10 frames"]);
		Assert.Equal("1.53, -1.42, -2.45, -2.81, -2.93, -2.98", run["vR every 10 frames"]);
		// With the hero's time at 0 the angle stays 0, yet vR takes the same values as in the
		// first run, so the damping does not follow the hero's clock.
		var stopped = JobRunner.Run("rotatebackandforth", "heroTime=0");
		Assert.Equal("0, 0, 0, 0, 0, 0", stopped["angle every 10 frames"]);
		Assert.Equal(run["vR every 10 frames"], stopped["vR every 10 frames"]);
	}

	[Fact]
	public void KoScreenFlashesSweepsItsBarAndDestroysItself() {
		var run = JobRunner.Run("koscreen", "again");
		Assert.Equal("cameraman, shown False", run["under"]);
		Assert.Equal("True, alpha 1", run["flash"]);
		Assert.Equal("13", run["white hidden at frame"]);
		Assert.Equal("19", run["destroyed at frame"]);
		Assert.Equal("no screen to show", run["show again"]);
	}
}
