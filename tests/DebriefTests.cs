/*
 * Tests the end-of-run debrief. One test runs the debrief job several times as its own process;
 * the rest play a level in-process until the game state becomes Debrief, then watch the tally. Run
 * builds the scene and sets the outcome in playerStats, GameMaster.multiplier and the hero's
 * pickpocket. It also leaves the missions page when no special events are queued. Frames records
 * each distinct multiplier text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DebriefTests {
	public DebriefTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
		UIControl.canControl = true;
		UIButton.DisableAllBut(null);
		BuyWithMoneyButton.buyWithMoneyItems.Clear();
		KongregateGameObject.IAPInitialized = false;
		// Each test gets a new empty save folder, so golds and Progress.json start fresh and no
		// test reads another's save.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "debrief-test-" + Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void DebriefJobShowsThePopupsTheTallyAndTheRecordAndFallsBackOnAnUnknownSale() {
		var run = JobRunner.Run("debrief", "double", "kill=1000", "pickpocket=1.2", "multiplier=2", "golds=5000", "distance=1234.5");
		Assert.Equal("pop_forDebrief(unlock barrel title), pop_forDebrief(unlock luchador title), sc_missionsInDebrief", run["popups"]);
		Assert.Equal("sc_debrief", run["page"]);
		Assert.Equal("1.2, 2.4, 4.8", run["multiplier steps"]);
		Assert.Equal("4 800", run["total this run"]);
		Assert.Equal("5 000", run["golds before"]);
		Assert.Equal("9800 (shown 9 800)", run["golds after"]);
		Assert.Equal("9800", run["saved golds"]);
		Assert.Equal("1234", run["submitted maxdistance"]);
		Assert.Equal("1 234", run["record marker"]);
		Assert.Equal("state None, shop shown True, debrief shown False", run["shop button"]);
		var sale = JobRunner.Run("debrief", "events=", "sale=t10_doublegolds");
		Assert.Equal("sc_newSale, sc_missionsInDebrief", sale["popups"]);
		Assert.Equal("offer t10_doublegolds, prices ??/??", sale["sale card"]);
		var ta = JobRunner.Run("debrief", "events=", "ta", "distance=2500", "candies=3", "ngpLevel=0");
		Assert.Equal("sc_missionsInDebrief, sc_timeAttackDebrief", ta["popups"]);
		Assert.Equal("sc_debriefTimeAttack", ta["page"]);
		Assert.Equal("2500", ta["submitted stopwatchdistance"]);
		Assert.Equal("2 500 (total 250, level 3)", ta["points"]);
		Assert.Equal("0.2, candies 6", ta["gauge"]);
		// An unknown sale with an empty shop option gets no popups at all, and the tally shows one
		// multiplier step fewer than the first run.
		var unknown = JobRunner.Run("debrief", "events=", "sale=t99_unknown", "shop=");
		Assert.Equal("none", unknown["popups"]);
		Assert.Equal("sc_debrief", unknown["page"]);
		Assert.Equal("1.2, 2.4", unknown["multiplier steps"]);
	}

	// The debrief's scene (its shop with the double golds) and a run ending with this outcome (no golds
	// before it); without events, the missions page comes first and is left.
	static void Run(long kill, float pickpocket, float multiplier, bool doubleMoney, int ngp, params SpecialEvent[] events) {
		Program.DebriefScene("t10_doublegolds");
		SaveObject.Get<Progress>().ngp = ngp;
		SaveObject.Get<Progress>().cashMultFromNewGameLevel = 1;
		Program.DebriefLevel();
		GameMaster.playerStats.killMoney = kill;
		GameMaster.playerStats.doubleMoney = doubleMoney;
		GameMaster.playerStats.specialEvents.AddRange(events);
		GameMaster.multiplier = multiplier;
		MainChar.instance.pickpocket = pickpocket;
		// The hero, stopped on the ground, ends the run.
		while (PuppetMaster.gameState != GameState.Debrief) Host.Frame();
		if (events.Length == 0) LeaveMissions();
	}

	// The missions page (the three slots filled at the start, none accomplished) is left with continue.
	static void LeaveMissions() {
		Assert.True(UI.GetPage("sc_missionsInDebrief").gameObject.activeSelf);
		Host.Frame(80);
		Host.TapOn(UI.Get("missionContinue").gameObject);
	}

	static string Text(string name) {
		return UI.Get<tk2dTextMesh>(name).text;
	}

	// Runs frames, noting each new multiplier step shown.
	static List<string> Frames(int n) {
		List<string> steps = new List<string>();
		for (int i = 0; i < n; i++) {
			Host.Frame();
			string step = Text("fieldTotalMultiplier");
			// A step is kept only when it differs from the last kept one and is not 0, the field's
			// text before the first step. Each step is therefore noted once, however many frames
			// it stays shown.
			if (step != "0" && (steps.Count == 0 || steps[steps.Count - 1] != step)) steps.Add(step);
		}
		return steps;
	}

	[Fact]
	public void EachStepIsShownRoundedButTheCreditUsesTheWholeProduct() {
		Run(1000, 1.23f, 2f, true, 1);
		Assert.Equal(GameState.Debrief, PuppetMaster.gameState);
		Assert.True(UI.GetPage("sc_debrief2").gameObject.activeSelf);
		// The last step's whole product, 7.38, times the kill money 1000 gives the 7380 golds
		// saved. Each shown step and the total text, 7 400, are rounded to one decimal place.
		Assert.Equal(new[] { "1.2", "1.8", "3.7", "7.4" }, Frames(300));
		Assert.Equal(7380, SaveObject.Get<Progress>().golds);
		Assert.Equal("7 400", Text("fieldTotalCashThisRun"));
		Assert.False(Debrief.inst.InDebrief);
	}

	[Theory]
	[InlineData(2f)]
	[InlineData(1f)]
	[InlineData(0.5f)]
	public void AfterTheSaleTheRunIsCreditedTheBaseTimesFourWhateverTheOldMultiplier(float old) {
		Run(1000, 1f, old, false, 0);
		Frames(300);
		// Before the purchase, the run is credited 2000 for an old multiplier of 2 and 1000
		// otherwise. After it, every case is credited 1000 × 4 = 4000, and a fresh load still
		// reads 4000.
		Assert.Equal(old > 1 ? 2000 : 1000, SaveObject.Get<Progress>().golds);
		// The double golds are bought from the debrief's page, in the shop's page.
		UI.GetPage("sc_BuyWithMoney").Show();
		KongregateGameObject.IAPInitialized = true;
		// IAP is marked initialized and the next purchase answered as paid before the button gets
		// CleanSelect, so the buy completes within the following frames.
		KongregateGameObject.instance.AnswerNextPurchasePaid();
		BuyWithMoneyButton.buyWithMoneyItems["t10_doublegolds"].gameObject.SendMessage("CleanSelect", false);
		Frames(120);
		Assert.Equal(4000, SaveObject.Get<Progress>().golds);
		Assert.Equal("4 000", Text("fieldTotalCashThisRun"));
		Assert.Equal("4", Text("fieldTotalMultiplier"));
		SaveObject.Load();
		Assert.Equal(4000, SaveObject.Get<Progress>().golds);
	}

	// The player goes to the shop after a finished tally, and a later run of the session ends: its debrief
	// shows its missions page and its own tally again.
	[Fact]
	public void ASecondGameOverAfterAFinishedTallyShowsTheDebriefAgain() {
		Run(1000, 1f, 1f, false, 0);
		Frames(300);
		// Leaving for the shop ends the finished debrief. The second run's 500 is added to the
		// first run's 1000, so 1500 golds are saved.
		Host.TapOn(UI.Get("bt_GoToShopInDebrief").gameObject);
		Host.Frame();
		Program.DebriefLevel();
		GameMaster.playerStats.killMoney = 500;
		MainChar.instance.pickpocket = 1f;
		while (PuppetMaster.gameState != GameState.Debrief) Host.Frame();
		LeaveMissions();
		Assert.True(UI.GetPage("sc_debrief").gameObject.activeSelf);
		Frames(300);
		Assert.Equal(1500, SaveObject.Get<Progress>().golds);
	}

	[Fact]
	public void TheEventsComeOneAtATimeInTheChainsOrderEachSavedThenTheTally() {
		Run(1000, 1f, 1f, false, 0, SpecialEvent.NewRift, SpecialEvent.Pineapple, SpecialEvent.FirstPogoHit, SpecialEvent.Opponent2Defeated);
		UIBBPopup popup = UI.Get<UIBBPopup>("pop_forDebrief");
		List<string> shown = new List<string>();
		for (int i = 0; i < 4; i++) {
			Host.Frame(30);
			Assert.False(UI.GetPage("sc_debrief").gameObject.activeSelf);
			UIPage page = popup.gameObject.activeSelf ? popup : UI.GetPage("sc_recipesPiecePopUp");
			shown.Add(page == popup ? popup.transform.Find("title").GetComponent<I2.Loc.Localize>().Term : page.name);
			Host.TapOn(page.transform.Find("bt_close").gameObject);
			// Once the second popup closes, the barrel unlock is already written to Progress.json,
			// before the missions page and the tally.
			if (i == 1) Assert.Contains("\"isBarrelUnlocked\":true", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Progress.json")));
		}
		// The popups come in a fixed order that differs from the order the four events were queued
		// in.
		Assert.Equal(new[] { "unlock opponents 3 title", "unlock barrel title", "unlock luchador title", "sc_recipesPiecePopUp" }, shown);
		LeaveMissions();
		Assert.True(UI.GetPage("sc_debrief").gameObject.activeSelf);
		Assert.Empty(GameMaster.playerStats.specialEvents);
	}

	[Fact]
	public void SkippingRunsThePendingStepOnceAndNothingBeforeTheFirstCard() {
		Run(1000, 1.2f, 2f, false, 0);
		Host.Frame(10);
		// A tap ten frames in, before the first card, leaves the multiplier text at 0 and does not
		// bring the first step sooner.
		Host.TapOn(UI.GetPage("sc_debrief").gameObject);
		Assert.Equal("0", Text("fieldTotalMultiplier"));
		Host.Frame(50);
		Assert.Equal("1.2", Text("fieldTotalMultiplier"));
		Assert.NotNull(PuppetMaster.GetStaticPuppet(GameState.Debrief).GetWaitToDo("stepDebrief"));
		// This tap, made while the stepDebrief wait is pending, runs that step at once: 1.2 × 2 =
		// 2.4. It also ends the debrief and clears the wait.
		Host.TapOn(UI.GetPage("sc_debrief").gameObject);
		Assert.Equal("2.4", Text("fieldTotalMultiplier"));
		Assert.Equal("2 400", Text("fieldTotalCashThisRun"));
		Assert.False(Debrief.inst.InDebrief);
		Assert.Null(PuppetMaster.GetStaticPuppet(GameState.Debrief).GetWaitToDo("stepDebrief"));
		// The perma double card is hidden by hand and stays hidden for 120 frames, so nothing
		// reopens it after the tally. The golds stay at 1000 × 2.4.
		UI.Get("permaDoubleCard").gameObject.SetActive(false);
		Host.Frame(120);
		Assert.False(UI.Get("permaDoubleCard").gameObject.activeSelf);
		Assert.Equal(2400, SaveObject.Get<Progress>().golds);
	}
}
