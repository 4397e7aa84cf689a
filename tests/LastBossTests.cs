/*
 * Tests the last boss and the bombs around it. Three tests run the lastboss, bombdoor and bombbag
 * jobs as their own processes. The others work in-process on a scrolling level that the
 * constructor builds, with Random seeded and the spawn counts cleared. They check the clamping and
 * loss of the saved boss health, the door bomb's speed boost and the hero's vY, and when the game
 * may finish while bags remain.
 */
using UnityEngine;
using Xunit;

public class LastBossTests {
	MainChar hero;

	public LastBossTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
		PuppetMaster.CycleGameplay();
		Random.InitState(1);
		SpawnCount.spawns.Clear();
		new GameObject("boot").AddComponent<FPI>();
		Program.LastBossPrefabs();
		hero = Program.ScrollingLevel(20f);
	}

	[Fact]
	public void LastBossJobClampsTheSavedHealthHurtsTheBossAndEndsTheRun() {
		var run = JobRunner.Run("lastboss", "health=1500", "kind=pollo");
		Assert.StartsWith("1500 clamped to 1000, bar 1", run["saved health"]);
		Assert.StartsWith("at frame 84: speed 30 to 0, hero hidden", run["boss reaches the hero"]);
		Assert.Equal("1000 to 920 (-80)", run["health"]);
		Assert.Equal("12_40, 19_47", run["hero in the boss's clip"]);
		Assert.Equal("boss 0.92, hero 0, page shown", run["bars"]);
		Assert.Equal("True", run["sizzle"]);
		Assert.Equal("at frame 145 (Debrief)", run["run over"]);
	}

	[Fact]
	public void BombDoorJobExplodesOnceForTwoTouchesAndCapsTheSpeed() {
		var run = JobRunner.Run("bombdoor", "twice");
		Assert.Equal("1", run["explosions"]);
		Assert.Equal("30 to 50 (half of maxSpd: 50)", run["speed"]);
		Assert.StartsWith("2 of 4", run["sections broken"]);
		Assert.Equal("True, 30 frames later False", run["hero immune"]);
	}

	[Fact]
	public void BombBagJobHomesTheBombOntoTheHeroThenTheGameCanFinish() {
		var run = JobRunner.Run("bombbag");
		Assert.StartsWith("at frame 5", run["popped"]);
		Assert.Contains("bag pooled True, hero doNotDie False", run["explodes"]);
		Assert.Equal("1", run["explosions"]);
		Assert.StartsWith("canFinish True", run["finish"]);
	}

	[Fact]
	public void TheBossTakesFiftyPlusTheSpeedFromAClampedHealthAndDiesAtZero() {
		SaveObject.Get<Progress>().lastBossHealth = 1500f;
		LastBoss boss = Puppet.instantiate("enemies/LastBoss", new Vector3(5000f, 0f, 0f)).GetComponent<LastBoss>();
		Assert.Equal(1000f, SaveObject.Get<Progress>().lastBossHealth);
		// GetHurt(30) takes 50 + 30 = 80 from the clamped 1000, leaving 920. The life bar then
		// clips at 0.92.
		boss.GetHurt(30f);
		Host.Frame(20);
		Assert.Equal(920f, SaveObject.Get<Progress>().lastBossHealth);
		Assert.Equal(0.92f, UI.Get<tk2dClippedSprite>("bossLifebar").clipTopRight.x, 3);
		Assert.Equal(50, boss.mc.currentFrame);
		// The CompileRun wait is queued so the boss's death can be seen to cancel it: 920 − (50 +
		// 900) = −30.
		hero.GetComponent<Puppet>().WaitToDo(() => { }, 60, "CompileRun");
		boss.GetHurt(900f);
		Assert.Equal(-30f, SaveObject.Get<Progress>().lastBossHealth);
		Assert.Null(hero.GetComponent<Puppet>().GetWaitToDo("CompileRun"));
		Assert.Equal(90, boss.mc.currentFrame);
	}

	[Fact]
	public void TheDoorAddsThirtyUpToHalfTheMaxSpeedButNeverLowersIt() {
		new GameObject("cake").AddComponent<CakePartManager>();
		hero.maxSpd = 100f;
		// Each pair is the start speed and the expected speed, with maxSpd 100. 10 + 30 = 40; 40 +
		// 30 is capped at half of 100, 50; 70 is above 50 and stays. Each touch also sets vY from
		// −20 to 30.
		foreach (float[] c in new[] { new[] { 10f, 40f }, new[] { 40f, 50f }, new[] { 70f, 70f } }) {
			GameHelper.instance.generalSpeed = c[0];
			hero.vY = -20f;
			new GameObject("door").AddComponent<BombInDoor>().SendMessage("TouchedByChar");
			Assert.Equal(c[1], GameHelper.instance.generalSpeed);
			Assert.Equal(30f, hero.vY);
		}
	}

	[Fact]
	public void TheGameCanFinishOnlyOnceTheLastBagIsDone() {
		Program.BombBagPrefab(0.2f);
		foreach (float dx in new[] { 200f, 900f }) Puppet.instantiate("MainCharEffects/BombLikeCashbag", hero.transform.position + new Vector3(dx, 0f, 0f), GameHelper.instance.levelContainer);
		int f = 0;
		// Two bags wait 200 and 900 ahead. After the first explosion a bag still answers aBagThere
		// and finishing stays off; after the second, both flip.
		for (; SpawnCount.Of("ExplosionBig") < 1 && f < 200; f++) Host.Frame();
		Assert.False(GameHelper.instance.canFinish);
		Assert.True(GameMaster.caller.Echo("aBagThere"));
		for (; SpawnCount.Of("ExplosionBig") < 2 && f < 400; f++) Host.Frame();
		Assert.True(GameHelper.instance.canFinish);
		Assert.False(GameMaster.caller.Echo("aBagThere"));
	}
}
