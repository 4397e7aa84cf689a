/*
 * Checks the premium shop, flash sales and ad multiplier cards, through scripted jobs and through
 * pages built with Program helpers. Each test starts on a fresh host with its own temporary save
 * folder, new Master and UI callers, an empty product registry, the store marked down and a boot
 * object with FPI. Buy simulates a purchase: it marks the store up, queues a paid answer, sends
 * CleanSelect to the product's card and runs 15 frames. SaveWithBought chains such purchases and
 * returns the save folder, which other job runs load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests {
	/// <summary>
	/// Every product id the full shop page is built with. A product's position here is its card
	/// index for Program.ShopCard.
	/// </summary>
	static readonly string[] allIds = { "t05_doublechest", "t06_superpinatas", "t12_superpinatas", "t10_doublegolds", "t08_noad", "t10_candycloner", "t30_everything" };

	public ShopTests() {
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
		SaveObject.Load();
		Master.caller = new Caller();
		UI.caller = new Caller();
		BuyWithMoneyButton.buyWithMoneyItems.Clear();
		KongregateGameObject.IAPInitialized = false;
		FPI.currentBuySection = null;
		UIControl.canControl = true;
		PuppetMaster.gameState = GameState.None;
		new GameObject("boot").AddComponent<FPI>();
	}

	[Fact]
	public void ShopJobMirrorsTheSectionsAndAsksTheStoreOnlyWhenItIsUp() {
		var run = JobRunner.Run("shop");
		Assert.Equal("Goody 0, price 1, buyable", run["goods card 0"]);
		Assert.Equal("Goody 1, price 1", run["goods card 1"]);
		Assert.Equal("Double golds, price ??", run["offers card 1"]);
		Assert.Equal("True", run["shadow follows"]);
		Assert.Equal("True", run["can't buy page (store down)"]);
		Assert.Equal("normal_store / permanent premium", run["analytics (store up)"]);
		// The purchase is not yet asked after 14 frames but is after 15, which is why Buy runs 15
		// frames.
		Assert.Equal("0", run["purchase asked after 14 frames"]);
		Assert.Equal("t05_doublechest", run["purchase asked after 15 frames"]);
		Assert.Equal("False", run["bought after the answer"]);
		// press=1 on a save that already owns t10_doublegolds: card 1 is expected to show bought
		// and unpressable, the can't-buy page stays hidden and no purchase is asked.
		var owned = JobRunner.Run("shop", "press=1", "save=" + SaveWithBought("t10_doublegolds"));
		Assert.Equal("Double golds, price ??, bought, not pressable", owned["offers card 1"]);
		Assert.Equal("False", owned["can't buy page (store down)"]);
		Assert.Equal("", owned["purchase asked after 15 frames"]);
	}

	// The store answers paid (a test's own call) and the game's purchase handling takes the receipt.
	static void Buy(string product) {
		// Set before the press; in the store-down run the can't-buy page shows instead.
		KongregateGameObject.IAPInitialized = true;
		KongregateGameObject.instance.AnswerNextPurchasePaid();
		BuyWithMoneyButton.buyWithMoneyItems[product].gameObject.SendMessage("CleanSelect", false);
		Host.Frame(15);
	}

	// A save in which these products were bought in the shop, for the example to start from.
	internal static string SaveWithBought(params string[] products) {
		// Constructing a ShopTests repeats the reset, so each call starts from a new empty save
		// folder. That folder's path is returned after the purchases.
		new ShopTests();
		GameObject page = Program.ShopPage(allIds, 0);
		// The premium section is made current before any purchase is sent.
		FPI.ChangeBuySection(page.transform.Find("sections/premium").gameObject);
		foreach (string product in products) Buy(product);
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Bundles are expected to mark their contents bought too. Either super pinata product marks
	/// both, and t30_everything marks every id except t05_doublechest.
	/// </summary>
	[Theory]
	[InlineData("t05_doublechest", "t05_doublechest")]
	[InlineData("t06_superpinatas", "t06_superpinatas,t12_superpinatas")]
	[InlineData("t12_superpinatas", "t06_superpinatas,t12_superpinatas")]
	[InlineData("t10_doublegolds", "t10_doublegolds")]
	[InlineData("t08_noad", "t08_noad")]
	[InlineData("t10_candycloner", "t10_candycloner")]
	[InlineData("t30_everything", "t06_superpinatas,t12_superpinatas,t10_doublegolds,t08_noad,t10_candycloner,t30_everything")]
	public void APaidPurchaseMakesBoughtWhatItsProductHolds(string product, string expected) {
		SaveWithBought(product);
		List<string> bought = new List<string>();
		foreach (string id in allIds) if (BuyWithMoneyButton.buyWithMoneyItems[id].bought) bought.Add(id);
		Assert.Equal(expected, string.Join(",", bought));
		Assert.True(Program.ShopCard(Array.IndexOf(allIds, product)).transform.Find("boughtClip").gameObject.activeSelf);
		// Reloading from disk shows whether the no-ads flag was saved; it is true only when
		// t08_noad is among the bought ids.
		SaveObject.Load();
		Assert.Equal(expected.Contains("t08_noad"), SaveObject.Get<KongStats>().na);
	}

	[Fact]
	public void ADestroyedCardNoLongerHearsPurchases() {
		SaveObject.Get<KongStats>().bc = true;
		GameObject page = Program.ShopPage(new[] { "t08_noad", "t30_everything" }, 0);
		FPI.ChangeBuySection(page.transform.Find("sections/premium").gameObject);
		Host.Frame(3);
		int boughtAll = 0;
		Master.caller.Listen("boughtAll", () => boughtAll++);
		// The t30_everything card is destroyed before its purchase. FPI.boughtAll must still
		// report true, the test's boughtAll listener must not fire and no error may be logged.
		UnityEngine.Object.Destroy(Program.ShopCard(1).gameObject);
		Host.Frame();
		KongregateGameObject.IAPInitialized = true;
		KongregateGameObject.instance.AnswerNextPurchasePaid();
		BuyWithMoneyButton.buyWithMoneyItems["t30_everything"].gameObject.SendMessage("CleanSelect", false);
		Host.Frame(15);
		Assert.True(FPI.boughtAll());
		Assert.Equal(0, boughtAll);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FlashSaleJobHighlightsCountsDownEndsAtTheNextRunAndPicksTheNext() {
		var run = JobRunner.Run("flashsale");
		Assert.Equal("t10_doublegolds", run["highlighted"]);
		Assert.Equal("Ends in 0:02 hurry!", run["countdown"]);
		Assert.Equal("0:00", run["countdown at the end"]);
		Assert.Equal("t10_doublegolds", run["sale after its time"]);
		Assert.Equal("none", run["sale once a run began"]);
		Assert.Equal("none", run["highlighted after"]);
		Assert.Equal("t05_doublechest,t08_noad", run["offered"]);
		Assert.Contains(run["next sale"], run["offered"]);
		Assert.Equal("t30_everything,t10_doublegolds," + run["next sale"], run["flash sold"]);
		// When t30_everything is the only item there is nothing left to pick for a next sale.
		Assert.Equal("none", JobRunner.Run("flashsale", "items=t30_everything")["next sale"]);
	}

	[Fact]
	public void FlashSaleOffersEverythingAgainOnceAllWereSoldAndEndsWhenNothingIsLeft() {
		Program.ShopPage(new[] { "t05_doublechest", "t08_noad" }, 0);
		Times times = SaveObject.Get<Times>();
		// With both offered products already sold, checkSale starts over. flashSold is expected to
		// keep only t30_everything plus the newly picked sale, and wasInSale stays false.
		times.flashSold.AddRange(new[] { "t05_doublechest", "t08_noad" });
		FlashSale.checkSale();
		string sale = SaveObject.Get<Progress>().currentSale;
		Assert.Contains(sale, new[] { "t05_doublechest", "t08_noad" });
		Assert.Equal(new[] { "t30_everything", sale }, times.flashSold.ToArray());
		Assert.False(SaveObject.Get<Progress>().wasInSale);

		Buy("t05_doublechest");
		Buy("t08_noad");
		// Once both are bought nothing is left to sell, so checkSale clears the current sale and
		// resets wasInSale.
		SaveObject.Get<Progress>().wasInSale = true;
		FlashSale.checkSale();
		Assert.Null(SaveObject.Get<Progress>().currentSale);
		Assert.False(SaveObject.Get<Progress>().wasInSale);
	}

	[Fact]
	public void AdMultJobGrantsOneAndAHalfAtOnceAndShowsTheFailureWhenNoAdComes() {
		var run = JobRunner.Run("admult");
		Assert.Equal("1.5 available, 2 locked, 2.5 locked, 3 locked", run["cards"]);
		Assert.StartsWith("NLM 1.5, NL 0, first charge False, recharge 59:59, ads asked 0, failure shown False", run["pick 1.5"]);
		Assert.Equal("1.5 seen, 2 available, 2.5 locked, 3 locked", run["cards after 1.5"]);
		Assert.EndsWith("ads asked 1, failure shown True", run["pick 2"]);
		Assert.Equal("NLM 1.5, recharge 60:00", run["saved"]);
		// In kong mode every card reads seen after one pick. Picking 3 while it is locked leaves
		// every card as it was.
		Assert.Equal("1.5 seen, 2 seen, 2.5 seen, 3 seen", JobRunner.Run("admult", "kong", "picks=1.5")["cards after 1.5"]);
		Assert.Equal("1.5 available, 2 locked, 2.5 locked, 3 locked", JobRunner.Run("admult", "picks=3")["cards after 3"]);
	}

	[Fact]
	public void AdMultCardsAreAvailableSeenOrLockedFromTheCharges() {
		KongStats stats = SaveObject.Get<KongStats>();
		// NLM 2 makes 1.5 and 2 seen, 2.5 available and 3 locked. Setting NL to 5 and sending
		// UpdateAdMult turns 1.5 available and 2.5 locked, and its button unavailable.
		stats.NLM = 2;
		AdMultCard[] cards = Program.AdMultPage(new[] { 1.5f, 2f, 2.5f, 3f });
		Assert.Equal(new[] { "seen", "seen", "available", "locked" }, Array.ConvertAll(cards, Program.AdMultState));
		Assert.True(cards[2].GetComponentInChildren<UIButton>().available);
		stats.NL = 5;
		UI.caller.Call("UpdateAdMult");
		Assert.Equal(new[] { "available", "seen", "locked", "locked" }, Array.ConvertAll(cards, Program.AdMultState));
		Assert.False(cards[2].GetComponentInChildren<UIButton>().available);
	}
}
