/*
 * Checks the framework pieces the game's code rests on, each test after Host.Reset. It covers the
 * Caller's echo answers and listener removal, waits that share an id, and which puppet a wait goes
 * to. It also covers pausing, the prefab pool and saving. PoolProbe counts the OnInstantiate and
 * OnPool messages it receives, so the pool test can see them even though both methods are private.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A pooled behaviour whose pool messages are private, as several of the game's are.
public class PoolProbe : MonoBehaviour {
	public int instantiated, pooled;
	void OnInstantiate() { instantiated++; }
	void OnPool() { pooled++; }
}

public class FrameworkTests {
	public FrameworkTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
	}

	[Fact]
	public void CallerEchoesAnswerAndListenersCancel() {
		Caller c = new Caller();
		c.ListenEcho("q", () => false);
		// With only a false listener, Echo answers false; adding one that answers true makes it
		// true, so here one true answer is enough.
		Assert.False(c.Echo("q"));
		c.ListenEcho("q", () => true);
		Assert.True(c.Echo("q"));

		c.ListenEcho<string>("s", () => null);
		c.ListenEcho<string>("s", () => "a");
		// The typed echo collects the listeners' answers, and the null answer is left out.
		Assert.Equal(new[] { "a" }, new List<string>(c.Echo<string>("s")));

		int calls = 0;
		Action one = () => calls++;
		c.Listen("e", one);
		c.Listen("e", () => calls += 10);
		// Removing one listener by its delegate leaves the other, so the call adds 10.
		// CancelListen with only the name removes the rest, so the next call adds nothing.
		c.CancelListen("e", one);
		c.Call("e");
		Assert.Equal(10, calls);
		c.CancelListen("e");
		c.Call("e");
		Assert.Equal(10, calls);
	}

	[Fact]
	public void WaitsSharingAnIdAreCancelledTogether() {
		int ran = 0;
		PuppetMaster.WaitToDo(() => ran++, 2, "shared");
		PuppetMaster.WaitToDo(() => ran++, 3, "shared");
		PuppetMaster.WaitToDo(() => ran += 10, 3, "other");
		// Cancelling by id drops both shared waits; the other one still runs within the 5 frames,
		// so ran ends at 10.
		PuppetMaster.CancelWaitToDo("shared");
		Host.Frame(5);
		Assert.Equal(10, ran);
	}

	[Fact]
	public void AWaitWithoutStateGoesToTheCurrentStatesPuppet() {
		PuppetMaster.gameState = GameState.Debrief;
		PuppetMaster.WaitToDo(() => { }, 5, "stepDebrief");
		Assert.NotNull(PuppetMaster.GetStaticPuppet(GameState.Debrief).GetWaitToDo("stepDebrief"));
		Assert.Null(PuppetMaster.GetStaticPuppet(GameState.None).GetWaitToDo("stepDebrief"));
	}

	[Fact]
	public void APausedGameHoldsGameplayWaitsWhileThePausedPuppetRuns() {
		bool gameplay = false, menu = false;
		PuppetMaster.WaitToDo(() => gameplay = true, 2);
		GameObject entity = new GameObject("entity");
		Puppet pup = entity.AddComponent<Puppet>();
		bool entityRan = false;
		pup.WaitToDo(() => entityRan = true, 2);
		// The gameplay and entity waits are queued before the pause and the menu one after it.
		// Over four paused frames only the menu wait runs; the other two run within two frames of
		// unpausing.
		PuppetMaster.gameState = GameState.Paused;
		PuppetMaster.WaitToDo(() => menu = true, 2);
		Host.Frame(4);
		Assert.True(menu);
		Assert.False(gameplay);
		Assert.False(entityRan);
		PuppetMaster.gameState = GameState.None;
		Host.Frame(2);
		Assert.True(gameplay && entityRan);
	}

	[Fact]
	public void ThePoolReusesACopyAndSendsItsPrivateMessages() {
		Host.Prefab("enemies/probe", () => {
			GameObject go = new GameObject("probe");
			go.AddComponent<PoolProbe>();
			return go;
		});
		GameObject first = Puppet.instantiate("enemies/probe", new Vector3(5, 0, 0));
		PoolProbe probe = first.GetComponent<PoolProbe>();
		Assert.Equal(1, probe.instantiated);
		first.GetComponent<Puppet>().Pool();
		Assert.Equal(1, probe.pooled);
		Assert.False(first.activeSelf);
		GameObject second = Puppet.instantiate("enemies/probe", new Vector3(9, 0, 0));
		// The pooled copy itself is handed back, moved to the new position and sent OnInstantiate
		// again.
		Assert.Same(first, second);
		Assert.Equal(2, probe.instantiated);
		Assert.Equal(9f, second.transform.position.x);
	}

	[Fact]
	public void SavedValuesComeBackOnAFreshLoad() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));
		SaveObject.Load();
		SaveObject.Get<Progress>().golds = 1234;
		SaveObject.Get<Progress>().recipePieces = 7;
		SaveObject.Get<Progress>().unlockedRecipes = new List<string> { "pie" };
		SaveObject.Save();
		SaveObject.Load();
		Assert.Equal(1234, SaveObject.Get<Progress>().golds);
		Assert.Equal(7, (int)SaveObject.Get<Progress>().recipePieces);
		Assert.Equal("pie", SaveObject.Get<Progress>().unlockedRecipes[0]);
	}
}
