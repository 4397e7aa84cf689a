/*
 * Tests the mission slots and their save. The job runs play a run, collect the accomplished
 * missions on the debrief page and refill the slots, also from a returning player's save and
 * across a relaunch. The in-process tests write a MissionSave with NewSave, boot FPI on it, and
 * read the slots MissionPicker2 filled. They cover group and level picking, when new game plus
 * unlocks and locks again, lock checks, two saved missions in one slot, and an empty missions
 * page.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MissionsTests {
	public MissionsTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
	}

	[Fact]
	public void MissionsJobCountsTriggersCollectsOnTheDebriefPageAndRefills() {
		var run = JobRunner.Run("missions");
		Assert.Equal("0 initial_special (selected 0/1), 1 bandit_run (selected 0/2), 2 ground_timed (selected 0/3)", run["slots"]);
		Assert.Equal("0 initial_special (accomplished 1/1), 1 bandit_run (selected 1/2), 2 ground_timed (accomplished 3/3)", run["after the run"]);
		Assert.Equal("initial_special, ground_timed", run["collected"]);
		Assert.Equal("4 dust, gauge filled 2 times, now 0 candies and 4 dust, first candy popups 0", run["candies"]);
		Assert.Equal("initial_special: card; ground_timed: card card", run["cards"]);
		Assert.Equal("0 timeattack_3 (selected 0/3), 1 bandit_run (selected 1/2), 2 special_2 (selected 0/3)", run["refilled"]);
		Assert.Equal("shown", run["continue"]);
		// Five picks are saved: the three first slots and the two refills.
		Assert.Equal("active bandit_run@1 special_2@2 timeattack_3@0, finished initial_special ground_timed, picked 5", run["saved"]);
		Assert.Contains("1 bandit_run (selected 0/2)", run["next run"]);
		var nothing = JobRunner.Run("missions", "triggers=recipeUnlocked");
		Assert.Equal(nothing["slots"], nothing["after the run"]);
		Assert.Equal("", nothing["collected"]);
	}

	static string NewSaveFolder() {
		return Path.Combine(Path.GetTempPath(), "missions-test-" + Guid.NewGuid().ToString("N"));
	}

	// A returning player's save: the page's gauge starts from its candies, and the dust that completes a
	// candy becomes one (every mission still collected, the rest of the dust kept and saved).
	[Fact]
	public void AReturningPlayersPageStartsItsGaugeFromTheSaveAndTurnsDustIntoACandy() {
		string save = NewSaveFolder();
		Directory.CreateDirectory(save);
		// The seeded run collects two missions for 5 dust. 198 + 5 = 203, which makes the third
		// candy and leaves 3 dust, and both values are written back to the save.
		File.WriteAllText(Path.Combine(save, "Progress.json"), "{\"candiesTotal\":2,\"candyDust\":198}");
		var run = JobRunner.Run("missions", "save=" + save, "seed=5", "triggers=specialFinished,specialFinished,startSpecial,touchGround");
		Assert.Equal("bandit_run, initial_special", run["collected"]);
		Assert.StartsWith("5 dust, gauge filled 2 times, now 3 candies and 3 dust", run["candies"]);
		Assert.Equal("fill 0.012, text \"247 \", candies 3", run["gauge"]);
		Assert.Contains("\"candiesTotal\":3,\"candyDust\":3", File.ReadAllText(Path.Combine(save, "Progress.json")));
	}

	// The run's end resets the per-run missions; a relaunch finds them as the reset left them.
	[Fact]
	public void ARelaunchFindsThePerRunMissionsAsTheRunsEndLeftThem() {
		string save = NewSaveFolder();
		// The first launch's run leaves bandit_run at 0/2. The second launch, on the same folder
		// with a trigger that completes nothing, starts from those slots.
		Assert.Contains("1 bandit_run (selected 0/2)", JobRunner.Run("missions", "save=" + save)["next run"]);
		Assert.Equal("0 timeattack_3 (selected 0/3), 1 bandit_run (selected 0/2), 2 special_2 (selected 0/3)", JobRunner.Run("missions", "save=" + save, "triggers=recipeUnlocked")["slots"]);
	}

	// The missions page shown with no mission left (the saved picks used up): however long the player
	// waits, continue just leaves the page and sends no reward again.
	[Fact]
	public void WithNoMissionLeftContinueStillJustLeavesThePageAfterAWait() {
		NewSave(s => s.numMissionsAllowed = 0);
		Program.DebriefScene("");
		int rewards = 0;
		Master.caller.Listen("rewardReceived", () => rewards++);
		// The debrief's step that shows the page clears the flag that leads back to it.
		MissionPicker2.showMissions = false;
		Master.caller.Call("ShowMissionStrips");
		UI.GetPage("sc_missionsInDebrief").Show();
		Host.Frame(400);
		Host.TapOn(UI.Get("missionContinue").gameObject);
		Host.Frame();
		Assert.False(UI.GetPage("sc_missionsInDebrief").gameObject.activeSelf);
		Assert.Equal(0, rewards);
	}

	// A new save, as the game's start will read it.
	static void NewSave(Action<MissionSave> saved) {
		Application.persistentDataPath = NewSaveFolder();
		SaveObject.Load();
		// The callback edits the freshly loaded MissionSave before it is written, so the next
		// load, the start's, reads the edit.
		saved(SaveObject.Get<MissionSave>());
		SaveObject.Save();
	}

	// A new save, then the start.
	static MissionSave Boot(Action<MissionSave> saved) {
		NewSave(saved);
		// FPI is the start; the loaded MissionSave is returned so a test can see what the start
		// changed in it.
		new GameObject("boot").AddComponent<FPI>();
		return SaveObject.Get<MissionSave>();
	}

	static Mission2Data Selected(string id, int slot) {
		return new Mission2Data { id = id, state = Mission2State.selected, slotIndex = slot };
	}

	static string Slot(int i) {
		Mission2 m = MissionPicker2.GetSlot(i).mission;
		return m == null ? null : m.id;
	}

	[Fact]
	public void PickMissionTakesTheClosestLevelOfAGroupNotAlreadyActive() {
		Boot(s => {
			s.activeMissions.Add(Selected("initial_special", 0));
			s.finishedIds.AddRange(new[] { "bandit_run", "ground_timed" });
		});
		// special_2 (level 2) shares the group of initial_special, hiscore_10 that of timeattack_3.
		Assert.Equal("initial_special", Slot(0));
		Assert.Equal("recipes_2", Slot(1));
		Assert.Equal("timeattack_3", Slot(2));
		Assert.Equal(Mission2State.available, MissionMaster2.Get("special_2").state);
		Assert.Equal(Mission2State.available, MissionMaster2.Get("hiscore_10").state);
	}

	[Fact]
	public void NewGamePlusUnlocksWhenNothingIsLeftPastSeventyFinished() {
		string[] all = { "initial_special", "special_2", "bandit_run", "recipes_2", "timeattack_3", "hiscore_10", "ground_timed" };
		MissionSave save = Boot(s => {
			s.finishedIds.AddRange(all);
			// The seven known ids plus 63 old ones make 70 finished: slot 2 stays empty and new
			// game plus stays locked. 71 finished unlocks it, puts luchador_ngp in slot 2 and
			// leaves slot 1 empty.
			for (int i = 0; i < 63; i++) s.finishedIds.Add("old" + i);
		});
		Assert.Null(Slot(2));
		Assert.DoesNotContain("newGamePlus", save.unlocks);

		save = Boot(s => {
			s.finishedIds.AddRange(all);
			for (int i = 0; i < 64; i++) s.finishedIds.Add("old" + i);
		});
		Assert.Equal("luchador_ngp", Slot(2));
		Assert.Contains("newGamePlus", save.unlocks);
		Assert.Null(Slot(1));
	}

	[Fact]
	public void CheckLocksOpensAndClosesALockedMissionButKeepsASelectedOne() {
		Boot(s => { });
		Mission2 ngp = MissionMaster2.Get("luchador_ngp");
		Assert.Equal(Mission2State.locked, ngp.state);
		MissionMaster2.Unlock("newGamePlus");
		Assert.Equal(Mission2State.available, ngp.state);
		MissionMaster2.Lock("newGamePlus");
		Assert.Equal(Mission2State.locked, ngp.state);
		SaveObject.Get<MissionSave>().unlockAll = true;
		// unlockAll opens the locked mission on a lock check. A selected mission is left selected
		// even once unlockAll is off again.
		MissionMaster2.CheckLocks(ngp);
		Assert.Equal(Mission2State.available, ngp.state);
		SaveObject.Get<MissionSave>().unlockAll = false;
		ngp.state = Mission2State.selected;
		MissionMaster2.CheckLocks(ngp);
		Assert.Equal(Mission2State.selected, ngp.state);
	}

	[Fact]
	public void TwoSavedMissionsClaimingOneSlotKeepOneAndDropTheOther() {
		Boot(s => {
			s.activeMissions.Add(Selected("special_2", 1));
			s.activeMissions.Add(Selected("recipes_2", 1));
		});
		Assert.Equal("special_2", Slot(1));
		// The dropped mission's slotIndex becomes −100 and its data leaves activeMissions. The
		// first saved mission keeps the slot, except initial_special, which gives way and is also
		// locked.
		Assert.Equal(-100, MissionMaster2.Get("recipes_2").data.slotIndex);
		Assert.DoesNotContain(MissionMaster2.Get("recipes_2").data, MissionMaster2.activeMissions);

		// The initial mission gives way to the other.
		Boot(s => {
			s.activeMissions.Add(Selected("initial_special", 1));
			s.activeMissions.Add(Selected("recipes_2", 1));
		});
		Assert.Equal("recipes_2", Slot(1));
		Assert.Equal(-100, MissionMaster2.Get("initial_special").data.slotIndex);
		Assert.Equal(Mission2State.locked, MissionMaster2.Get("initial_special").state);
	}

	[Fact]
	public void TheFifteenthPickLocksNewGamePlusAgain() {
		MissionSave save = Boot(s => {
			s.numMissionsPicked = 14;
			s.unlocks.Add("newGamePlus");
		});
		// The save starts at 14 picks and the start fills three slots: 14 + 3 = 17. This passes
		// the fifteenth pick, so newGamePlus is gone and luchador_ngp is locked.
		Assert.Equal(17, save.numMissionsPicked);
		Assert.DoesNotContain("newGamePlus", save.unlocks);
		Assert.Equal(Mission2State.locked, MissionMaster2.Get("luchador_ngp").state);
	}
}
