using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BanditTests {
	MainChar hero;
	MainCharStateManboy bandit;
	bool opened;

	public BanditTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
		PuppetMaster.CycleGameplay();
		Random.InitState(1);
		ManboyBonus.shownDistance = 0f;
		new GameObject("boot").AddComponent<FPI>();
		hero = Program.HeroLevel(20f);
		Program.BanditPrefabs();
		GameMaster.caller.Listen("doorExplosion", () => opened = true);
		Program.EnterBandit();
		bandit = (MainCharStateManboy)hero.currentState;
	}

	// Frames run until the hero has left the bandit (or n frames); the frames run.
	int RunUntilOut(int n) {
		int f = 0;
		for (; f < n && hero.currentState == bandit; f++) Host.Frame();
		return f;
	}

	[Fact]
	public void BanditJobCollectsTheKeysOpensTheSafeAndLaunchesTheHeroWithTheTotemsGolds() {
		var run = JobRunner.Run("bandit", "airJump=150");
		Assert.Equal("MainCharStateManboy at frame 26", run["entered"]);
		Assert.Equal("True", run["tutorial shown"]);
		Assert.Equal("spilled 3, collected 3, lost 0", run["keys"]);
		Assert.StartsWith("success: safe opened", run["result"]);
		string golds = run["golds received"];
		Assert.NotEqual("0", golds);
		Assert.Equal("money " + golds + ", popped: run's golds " + golds, run["totem cash bag"]);
		Assert.StartsWith(run["numDiamonds"] + " minor", run["coins collected"]);
		Assert.Matches("^MainCharStateNormal, left the log at frame \\d+ with vY 9", run["hero"]);
		Assert.Matches("no jump in the air; landed at frame (\\d+), the jump made at frame", run["air press"]);
	}

	// The keys are put away so that none is lost by itself; the bandit ends only once both the timer
	// and the failure have come, whichever comes first.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheBanditEndsOnlyAfterBothTheTimerAndTheFailure(bool failureFirst) {
		foreach (ManboySpilledItem key in Object.FindObjectsOfType<ManboySpilledItem>()) key.GetComponent<Puppet>().Pool();
		if (failureFirst) GameMaster.caller.Call("manboyFailure");
		Assert.Equal(120, RunUntilOut(120));
		if (!failureFirst) {
			Assert.Equal(100, RunUntilOut(100));
			GameMaster.caller.Call("manboyFailure");
		}
		Assert.True(RunUntilOut(60) < 60);
		Assert.IsType<MainCharStateNormal>(hero.currentState);
		Host.Frame();
		Assert.True(ManboyLog.instance.vX < 0f);
		Assert.False(opened);
	}

	// The hero's touch takes the keys (AcquireTotemPiece); with two of them the lost third ends the
	// bandit in failure, the three open the safe.
	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void OnlyTheThirdKeyOpensTheSafe(int keys) {
		Host.Frame(10);
		ManboySpilledItem[] spilled = Object.FindObjectsOfType<ManboySpilledItem>();
		for (int i = 0; i < keys; i++) bandit.AcquireTotemPiece(spilled[i]);
		Host.Frame(60);
		Assert.Equal(keys == 3, opened);
		if (keys == 2) {
			RunUntilOut(200);
			Assert.IsType<MainCharStateNormal>(hero.currentState);
			Assert.False(opened);
		}
	}

	// Each row holds the path's row (kept in 0..7) and a neighbour one off, all within 0..7 (the extra
	// coins scattered around a row's coin are not on the grid); the path then moves one row.
	[Fact]
	public void CoinRowsStayInTheEightRowsWithANeighbourOneOff() {
		FieldInfo ideal = typeof(MainCharStateManboy).GetField("idealHeight", BindingFlags.Instance | BindingFlags.NonPublic);
		MethodInfo spawnRow = typeof(MainCharStateManboy).GetMethod("SpawnCoinsRow", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int n = 0; n < 200; n++) {
			int path = n % 10 - 1;
			ideal.SetValue(bandit, path);
			path = Mathf.Max(0, Mathf.Min(path, 7));
			spawnRow.Invoke(bandit, new object[] { 500f });
			List<int> rows = new List<int>();
			foreach (ManboyBonus coin in Object.FindObjectsOfType<ManboyBonus>()) {
				Vector3 p = coin.transform.position;
				if (p.x == 500f && (p.y + 300f) % 100f == 0f) rows.Add((int)(p.y + 300f) / 100);
				coin.GetComponent<Puppet>().Pool();
			}
			Assert.Contains(path, rows);
			Assert.True(rows.Contains(path - 1) || rows.Contains(path + 1), "row " + path + ": " + string.Join(",", rows));
			foreach (int row in rows) Assert.InRange(row, 0, 7);
			Assert.Equal(1, Mathf.Abs((int)ideal.GetValue(bandit) - path));
		}
	}
}
