/*
 * Checks the recipe book and the New Game+ shop. Most checks run a scripted job and compare its
 * named snapshots as strings; the last test drives the shop directly. The constructor gives each
 * test a fresh host, its own temporary save folder loaded into SaveObject, a new Master.caller and
 * open controls, so saves and listeners from one test do not reach the next. The direct test seeds
 * progress and saves it, then opens the shop and taps raise and lower buttons. After every tap it
 * checks that free candies plus all stripe levels still add up to the seeded total.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NewGamePlusTests {
	public NewGamePlusTests() {
		Host.Reset();
		// The folder name gets a new GUID per test instance, so each test writes its own save.
		// SaveObject.Load on the next line reads from this path, so the path must be set first.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ngp-tests-" + Guid.NewGuid().ToString("N"));
		SaveObject.Load();
		Master.caller = new Caller();
		UIControl.canControl = true;
		PuppetMaster.gameState = GameState.None;
	}

	[Fact]
	public void RecipesJobSpendsPiecesSwapsButtonsAndRaisesTheCookinator() {
		// With the job's default pieces, unlocking recipe0 leaves 12 pieces. After all four
		// recipes the saved pieces reach 0 and the book level is 2. The half popup shows from two
		// recipes on, and the finished popup only at four.
		var run = JobRunner.Run("recipes");
		Assert.Equal("unlocked, pieces left 12, mission triggers 1, buttons open | unlock 3 | unlock 4 | unlock 5", run["unlock recipe0"]);
		Assert.Equal("count 2, badge True, kirby level 1, half popup True, finished popup False", run["book after recipe1"]);
		Assert.Equal("count 4, badge False, kirby level 2, half popup True, finished popup True", run["book after recipe3"]);
		Assert.Equal("pieces 0, recipes recipe0,recipe1,recipe2,recipe3, kirby level 2", run["saved"]);
		// With pieces=4, recipe0 costs 2 and leaves 2. That is too few for recipe1, which stays
		// locked, so only recipe0 is saved.
		var few = JobRunner.Run("recipes", "pieces=4");
		Assert.Equal("locked, pieces left 2, mission triggers 1, buttons open | unlock 3 | unlock 4 | unlock 5", few["unlock recipe1"]);
		Assert.Equal("pieces 2, recipes recipe0, kirby level 0", few["saved"]);
	}

	[Fact]
	public void NewGamePlusJobTransfersPlacesConfirmsAndSaves() {
		var run = JobRunner.Run("newgameplus");
		Assert.Equal("free candies 3, gauge 3, dust 25", run["shown"]);
		Assert.EndsWith("available 3; new game button locked, stage 1", run["candies in"]);
		// Each stripe shows its level, then its effect in brackets, then the free candies. After
		// this press none are left and the new game button becomes usable.
		Assert.Equal("Overclock 0 (1), MoneyMult 2 (x2), StartMoney 1 (1 000), TokenMult 1 (x2); available 0", run["press StartMoney+"]);
		Assert.Equal("usable, stage 2", run["new game button"]);
		Assert.Equal("True, pieces lost 3", run["confirm shown"]);
		Assert.Equal("False", run["shop shown"]);
		Assert.Equal("ngp 1, overclock 0, money mult 2, start money 1, token mult 1, candies 4, giveaway 0, pieces kept 4", run["saved"]);
		// The Overclock press is expected to leave the same snapshot as the last TokenMult press,
		// so a raise with no candies left changes nothing.
		var extra = JobRunner.Run("newgameplus", "presses=TokenMult+,TokenMult+,TokenMult+,Overclock+");
		Assert.Equal(extra["press TokenMult+"], extra["press Overclock+"]);
	}

	[Fact]
	public void RaisingAndLoweringKeepsTheCandyCount() {
		SaveObject.Get<Progress>().candiesTotal = 3;
		SaveObject.Get<Progress>().startingCashLevel = 2;
		SaveObject.Save();
		new GameObject("boot").AddComponent<FPI>();
		NewGamePlusShop shop = Program.NewGamePlusPage();
		shop.Show();
		// Eighty frames run after the yes tap before any stripe button is pressed.
		Host.TapOn(UI.Get("bt_yesNewGamePlus").gameObject);
		Host.Frame(80);
		// The expected end state holds if StartMoney opens at 2 with one candy free. Two lowers
		// free 2 candies and the third does nothing at level 0. Overclock up spends one and the
		// MoneyMult lower does nothing at 0. Two TokenMult raises spend the rest and the next two
		// do nothing. Overclock down gives one back, leaving TokenMult 2 and 1 candy.
		foreach (string press in new[] { "StartMoney/lower", "StartMoney/lower", "StartMoney/lower", "Overclock/raise", "MoneyMult/lower", "TokenMult/raise", "TokenMult/raise", "TokenMult/raise", "TokenMult/raise", "Overclock/lower" }) {
			Host.TapOn(shop.transform.Find("newGame" + press).gameObject);
			int count = shop.numAvailableCandies;
			// Program.Level returns a stripe's level as text, so it is parsed before being added.
			foreach (string stripe in Program.stripes) count += int.Parse(Program.Level(shop, stripe));
			Assert.Equal(3, count);
		}
		Assert.Equal("2", Program.Level(shop, "newGameTokenMult"));
		Assert.Equal(1, shop.numAvailableCandies);
	}
}
