/*
 * Builds the recipe book and the new game plus shop as bare object trees under the boot object,
 * then drives each through taps and frames and prints what their scripts show. Each job writes its
 * starting Progress to the save before BootScene runs. After the taps it reloads the save, so the
 * last line shows what was written back. The stripes array names both the shop's children and,
 * with its first seven letters dropped, the names that presses use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The recipe book and the new game plus shop.
public static partial class Program {
	// The recipe book under the boot object's interface: a thumb per recipe, its unlock button showing
	// the pieces it needs; the book's count and badge.
	public static RecipeThumb[] RecipesPage(int[] needed) {
		GameObject page = Obj(GameObject.Find("boot"), "ui/sc_recipes");
		// Unity runs Awake on the added components only when the page is activated at the end,
		// after myRecipe and numPiecesNeeded are set.
		page.SetActive(false);
		Text(page, "numRecipes").gameObject.AddComponent<UIItem>();
		Obj(page, "recipeAvailable", typeof(UIItem));
		RecipeThumb[] thumbs = new RecipeThumb[needed.Length];
		for (int i = 0; i < needed.Length; i++) {
			// The object name and myRecipe share the string "recipe"+i, which RecipesJob later
			// looks for in unlockedRecipes.
			GameObject thumb = Obj(page, "recipe" + i, typeof(RecipeThumb));
			thumbs[i] = thumb.GetComponent<RecipeThumb>();
			thumbs[i].myRecipe = "recipe" + i;
			thumbs[i].numPiecesNeeded = needed[i];
			Obj(thumb, "bt_unlock", typeof(UIButton)).GetComponent<UIButton>().function = "UnlockMe";
			Text(thumb, "bt_unlock/num", needed[i].ToString());
			// The open button starts hidden, so Buttons reports "open" only once a script has
			// activated it.
			Obj(thumb, "bt_open", typeof(UIButton)).SetActive(false);
		}
		page.SetActive(true);
		return thumbs;
	}

	static string Buttons(RecipeThumb thumb) {
		// Gives "open" when bt_open is active, otherwise "unlock " followed by the num text. For
		// example, the default recipe2 shows "unlock 4".
		return thumb.transform.Find("bt_open").gameObject.activeSelf ? "open" : "unlock " + thumb.transform.Find("bt_unlock/num").GetComponent<tk2dTextMesh>().text;
	}

	// The player presses the unlock buttons of the recipes in turn. With too few pieces (pieces=4),
	// the press does nothing.
	[Job("recipes")]
	static void RecipesJob(Options o) {
		Progress progress = SaveObject.Get<Progress>();
		// The default of 14 pieces equals the default needs 2+3+4+5.
		progress.recipePieces = o.Int("pieces", 14);
		progress.kirbyLevel = o.Int("kirbyLevel", 0);
		SaveObject.Save();
		BootScene();
		PagePrefab("pop_halfRecipes");
		PagePrefab("pop_finishedRecipes");
		List<int> needed = new List<int>();
		// int.Parse throws on any entry that is not a number, including the empty entry a trailing
		// comma leaves.
		foreach (string n in o.Str("needed", "2,3,4,5").Split(',')) needed.Add(int.Parse(n));
		RecipeThumb[] thumbs = RecipesPage(needed.ToArray());
		int triggers = 0;
		MissionMaster2.caller.Listen("recipeUnlocked", () => triggers++);
		Host.Frame();
		foreach (string n in o.Str("presses", "0,1,2,3").Split(',')) {
			// Each press is an index into thumbs, so an index at or past the number of needed
			// values throws.
			RecipeThumb thumb = thumbs[int.Parse(n)];
			Host.TapOn(thumb.transform.Find("bt_unlock").gameObject);
			Host.Frame();
			progress = SaveObject.Get<Progress>();
			List<string> buttons = new List<string>();
			foreach (RecipeThumb t in thumbs) buttons.Add(Buttons(t));
			Print("unlock " + thumb.myRecipe, (progress.unlockedRecipes.Contains(thumb.myRecipe) ? "unlocked" : "locked")
				+ ", pieces left " + progress.recipePieces + ", mission triggers " + triggers + ", buttons " + string.Join(" | ", buttons));
			Print("book after " + thumb.myRecipe, "count " + UI.Get<tk2dTextMesh>("numRecipes").text + ", badge " + UI.Get("recipeAvailable").gameObject.activeSelf
				+ ", kirby level " + progress.kirbyLevel + ", half popup " + Shown("pop_halfRecipes") + ", finished popup " + Shown("pop_finishedRecipes"));
		}
		// Reloading before printing makes this line show the stored values rather than the ones
		// held during the presses.
		SaveObject.Load();
		Print("saved", "pieces " + SaveObject.Get<Progress>().recipePieces + ", recipes " + string.Join(",", SaveObject.Get<Progress>().unlockedRecipes) + ", kirby level " + SaveObject.Get<Progress>().kirbyLevel);
	}

	/// <summary>
	/// Each name starts with "newGame" (seven characters). Levels and the press paths rely on that
	/// prefix.
	/// </summary>
	public static readonly string[] stripes = { "newGameOverclock", "newGameMoneyMult", "newGameStartMoney", "newGameTokenMult" };

	// The new game plus shop under the boot object's interface (hidden): the four stripes, the dust
	// zone, the candy gauge, the new game button and its confirmation; the candy prefab.
	public static NewGamePlusShop NewGamePlusPage() {
		GameObject page = Obj(GameObject.Find("boot"), "ui/sc_newGamePlus");
		// The shop is built inactive for the same reason as the recipe page. NewGamePlusJob calls
		// Show on it.
		page.SetActive(false);
		NewGamePlusShop shop = page.AddComponent<NewGamePlusShop>();
		foreach (string stripe in stripes) {
			Text(page, stripe + "/centerMe/level");
			Text(page, stripe + "/effect");
			// Obj creates stripe/raise/shader with a MeshRenderer and puts the UIButton on its
			// parent. The taps therefore land on stripe/raise or stripe/lower.
			foreach (string button in new[] { "/lower", "/raise" }) Obj(page, stripe + button + "/shader", typeof(MeshRenderer)).transform.parent.gameObject.AddComponent<UIButton>();
		}
		foreach (string path in new[] { "centerMe1/candyMultiplier", "CenterMe2/candyBase", "CenterMe3/candyProduct" }) Text(page, "candidustZone/" + path);
		Text(page, "centerMe/availableCandies").gameObject.AddComponent<UIItem>();
		Obj(page, "centerMe/candy");
		GameObject newGame = Obj(page, "bt_yesNewGamePlus", typeof(UIButton));
		newGame.GetComponent<UIButton>().function = "OnPressNewGameButton";
		Obj(newGame, "stage1");
		Obj(newGame, "stage2");
		Obj(newGame, "shader", typeof(MeshRenderer));
		Obj(page, "timeTravelUnwrap", typeof(UIItem));
		Obj(page, "readyToTimeTravel", typeof(UIItem));
		GameObject bar = Obj(page, "CandyBarInShop", typeof(UIItem), typeof(CandyBar));
		Obj(bar, "gauge", typeof(tk2dClippedSprite));
		Text(bar, "gauge/CenterMe/dustLeft");
		Text(bar, "CenterMe2/numCandies");
		// The confirmation is a child page of the shop and stays inactive until the second tap on
		// the new game button. Its bt_yes calls ConfirmAndNewGamePlus.
		GameObject confirm = Obj(page, "pop_confirmNewGamePlus", typeof(UIPage));
		Text(confirm, "numToLosePieces").gameObject.AddComponent<UIItem>();
		Obj(confirm, "bt_yes", typeof(UIButton)).GetComponent<UIButton>().function = "ConfirmAndNewGamePlus";
		confirm.SetActive(false);
		// Registers a factory with Host that builds a new currencyCandy object, with a
		// CurrencyCandy, on each call.
		Host.Prefab("MainCharEffects/currencyCandy", () => {
			GameObject candy = new GameObject("currencyCandy");
			candy.AddComponent<CurrencyCandy>();
			return candy;
		});
		return shop;
	}

	public static string Level(NewGamePlusShop shop, string stripe) {
		return shop.transform.Find(stripe + "/centerMe/level").GetComponent<tk2dTextMesh>().text;
	}

	static string Levels(NewGamePlusShop shop) {
		List<string> levels = new List<string>();
		foreach (string stripe in stripes)
			levels.Add(stripe.Substring(7) + " " + Level(shop, stripe) + " (" + shop.transform.Find(stripe + "/effect").GetComponent<tk2dTextMesh>().text + ")");
		return string.Join(", ", levels) + "; available " + shop.transform.Find("centerMe/availableCandies").GetComponent<tk2dTextMesh>().text;
	}

	static string ButtonState(UIButton button) {
		// Reads "usable" or "locked" from available, and "stage 2" whenever the stage2 child is
		// active.
		return (button.available ? "usable" : "locked") + ", " + (button.transform.Find("stage2").gameObject.activeSelf ? "stage 2" : "stage 1");
	}

	// The shop shows; the new game button takes the free candies in; the stripes' buttons place them
	// (presses: Overclock+, MoneyMult-, ...); the button, once every candy is placed, asks to confirm,
	// and yes starts new game plus. A raise with no candy left (presses=...,Overclock+) moves
	// nothing.
	[Job("newgameplus")]
	static void NewGamePlusJob(Options o) {
		Progress progress = SaveObject.Get<Progress>();
		progress.candiesTotal = o.Int("candies", 3);
		progress.candyGiveaway = o.Int("giveaway", 1);
		progress.candyDust = o.Int("dust", 40);
		progress.candyDustThisGame = o.Int("dustThisGame", 25);
		progress.overclockLevel = o.Int("overclock", 1);
		progress.recipePieces = o.Int("pieces", 7);
		SaveObject.Save();
		BootScene();
		NewGamePlusShop shop = NewGamePlusPage();
		shop.Show();
		Host.Frame();
		UIButton newGame = UI.GetButton("bt_yesNewGamePlus");
		Print("shown", "free candies " + NewGamePlusShop.numFreeCandies + ", gauge " + shop.transform.Find("CandyBarInShop/CenterMe2/numCandies").GetComponent<tk2dTextMesh>().text
			+ ", dust " + shop.transform.Find("candidustZone/CenterMe3/candyProduct").GetComponent<tk2dTextMesh>().text);
		Print("levels", Levels(shop));
		Host.TapOn(newGame.gameObject);
		// The wait grows with the free candies: with 3 it is 60 + 3*3 = 69 frames.
		Host.Frame(60 + 3 * NewGamePlusShop.numFreeCandies);
		Print("candies in", Levels(shop) + "; new game button " + ButtonState(newGame));
		// RemoveEmptyEntries lets an empty presses option mean no presses. The last character
		// chooses the button: "MoneyMult+" taps newGameMoneyMult/raise, and any other final
		// character taps lower.
		foreach (string press in o.Str("presses", "Overclock-,MoneyMult+,MoneyMult+,TokenMult+,StartMoney+").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
			Host.TapOn(shop.transform.Find("newGame" + press.Substring(0, press.Length - 1) + (press.EndsWith("+") ? "/raise" : "/lower")).gameObject);
			Host.Frame();
			Print("press " + press, Levels(shop));
		}
		// Forty more frames pass before the new game button's state is read.
		Host.Frame(40);
		Print("new game button", ButtonState(newGame));
		// The second tap on the new game button is the one the print below checks for the
		// confirmation page.
		Host.TapOn(newGame.gameObject);
		Host.Frame();
		Print("confirm shown", Shown("pop_confirmNewGamePlus") + ", pieces lost " + UI.Get<tk2dTextMesh>("numToLosePieces").text);
		// bt_yes is found under the shop, since the confirmation page lives inside it.
		Host.TapOn(shop.transform.Find("pop_confirmNewGamePlus/bt_yes").gameObject);
		Host.Frame();
		Print("shop shown", shop.gameObject.activeSelf);
		// Reloads so the printed ngp, levels, candies and pieces are the values saved after yes.
		SaveObject.Load();
		progress = SaveObject.Get<Progress>();
		Print("saved", "ngp " + progress.ngp + ", overclock " + progress.overclockLevel + ", money mult " + progress.cashMultFromNewGameLevel
			+ ", start money " + progress.startingCashLevel + ", token mult " + progress.tokenMultiplierLevel + ", candies " + progress.candiesTotal + ", giveaway " + progress.candyGiveaway + ", pieces kept " + progress.recipePieces);
	}
}
