/*
 * Plays the cookinator mode in-process, frame by frame, and checks how tomatoes are thrown and
 * caught. The constructor resets the host, seeds Random and boots FPI. It also sets up the hero
 * and the prefabs, counts each KirbyToCatchCaught call into caught, and enters the mode. Play
 * spends taps as tomatoes come into reach and records them in tapped. Some tests read the
 * thrower's private landing queue through reflection; one runs the cookinator job as its own
 * process instead.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CookinatorTests {
	int caught;
	List<KirbyToCatch> tapped = new List<KirbyToCatch>();

	public CookinatorTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
		PuppetMaster.CycleGameplay();
		// The fixed seed makes the throws repeat, so the counts and timings asserted below hold
		// from run to run.
		Random.InitState(1);
		new GameObject("boot").AddComponent<FPI>();
		Program.HeroLevel(20f);
		Program.CookinatorPrefabs();
		GameMaster.caller.Listen("KirbyToCatchCaught", () => caught++);
		Program.EnterCookinator();
	}

	// The player taps for the first `taps` tomatoes that reach the mouth, then no more; frames run until
	// the hero is back in the normal state (or n frames).
	void Play(int taps, int n) {
		for (int f = 0; f < n && MainChar.instance.currentState is MainCharStateKirby; f++) {
			// A tap is spent only while a tomato is in reach, so taps beyond the tomatoes that
			// come are never used.
			if (taps > 0 && Program.TomatoInReach(tapped) != null) {
				tapped.Add(Program.TomatoInReach(tapped));
				taps--;
				Host.Tap();
			}
			Host.Frame();
		}
	}

	[Fact]
	public void CookinatorJobCatchesThenMissesAndTheHeroLandsBackToNormal() {
		var run = JobRunner.Run("cookinator", "catch=3", "emptyTap=45");
		Assert.Equal("MainCharStateKirby at frame 26", run["entered"]);
		Assert.Equal("3", run["caught"]);
		Assert.Equal("1", run["missed"]);
		Assert.Equal("True", run["tutorial shown"]);
		Assert.Equal("shows 3, made 1 time(s)", run["counter"]);
		Assert.StartsWith("24.9", run["speed gained"]);
		Assert.StartsWith("left and pooled", run["thrower"]);
		Assert.StartsWith("MainCharStateNormal, back on landing", run["hero"]);
		Assert.EndsWith("clicks locked 20 frames", run["empty tap"]);
	}

	[Fact]
	public void ThrowKeepsQueuedLandingsAtLeastTheMinimumApart() {
		// The queue is checked pair by pair: each landing must come at least
		// minTimeBetweenLandings after the one before, with 0.001 allowed for float rounding.
		FieldInfo timesField = typeof(KirbyThrower).GetField("times", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo minField = typeof(KirbyThrower).GetField("minTimeBetweenLandings", BindingFlags.Instance | BindingFlags.NonPublic);
		int pairs = 0;
		// Forty rounds of 15 frames each, tapping whenever possible. A round with no thrower
		// present is skipped, and the final assert makes sure enough catches and pairs were really
		// checked.
		for (int n = 0; n < 40; n++) {
			Play(1000, 15);
			KirbyThrower thrower = Object.FindObjectOfType<KirbyThrower>();
			if (thrower == null) continue;
			List<float> times = (List<float>)timesField.GetValue(thrower);
			float min = (float)minField.GetValue(thrower);
			for (int i = 1; i < times.Count; i++, pairs++) Assert.True(times[i] - times[i - 1] >= min - 0.001f, times[i - 1] + " then " + times[i]);
		}
		Assert.True(caught > 20 && pairs > 10);
	}

	// A throw whose landing comes before several queued ones lands in the first gap, before them all.
	[Fact]
	public void AThrowLandsInTheGapBeforeTheFirstLaterLanding() {
		while (Object.FindObjectOfType<KirbyThrower>() == null) Host.Frame();
		KirbyThrower thrower = Object.FindObjectOfType<KirbyThrower>();
		List<float> times = (List<float>)typeof(KirbyThrower).GetField("times", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(thrower);
		float now = Time.time;
		// The queue is replaced by landings 2, 2.1 and 3 seconds from now. Throw must place its
		// own landing before all of them: four entries, with the new one first, between 0.2 and
		// 1.8 seconds ahead.
		times.Clear();
		times.AddRange(new[] { now + 2f, now + 2.1f, now + 3f });
		typeof(KirbyThrower).GetMethod("Throw", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(thrower, null);
		Assert.Equal(4, times.Count);
		Assert.InRange(times[0], now + 0.2f, now + 1.8f);
	}

	[Fact]
	public void ATapCatchesOnlyATomatoAboutToLand() {
		while (Object.FindObjectOfType<KirbyToCatch>() == null) Host.Frame();
		// Tapping as soon as a tomato exists, before it nears the mouth, catches nothing but still
		// starts the flapCooldown wait on the hero's puppet.
		Host.Tap();
		Host.Frame(2);
		Assert.Equal(0, caught);
		Assert.NotNull(MainChar.instance.GetComponent<Puppet>().GetWaitToDo("flapCooldown"));
		Play(1, 200);
		Assert.Equal(1, caught);
	}

	[Fact]
	public void AMissAfterFiveCatchesMakesTheCounterWhichTheEndDoesNotMakeAgain() {
		Play(5, 1500);
		Assert.IsType<MainCharStateNormal>(MainChar.instance.currentState);
		Assert.Equal(1, SpawnCount.Of("TomatoCounter"));
		Assert.Equal("5", Object.FindObjectOfType<TomatoCounter>().GetComponentInChildren<tk2dTextMesh>().text);
	}
}
