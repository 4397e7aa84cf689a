using System;
using System.Collections.Generic;
using Kongregate;
using UnityEngine;

// The end of a run: the debrief's popups, its tally and the record; the friends leaderboard; the candy gauge.
public static partial class Program {
	static readonly string[] popups = { "pop_forDebrief", "pop_restoredRecipeBook", "pop_glitchShopUnlocked", "pop_timeTravelUnlocked",
		"sc_recipesPiecePopUp", "pop_rateMe", "pop_rateMe2", "sc_newSale", "sc_moneyachi", "pop_adFailed", "pop_candyReceived", "sc_timeAttackDebrief" };

	// The boot scene with the debrief's interface under "boot/ui": its pages, popups, tally fields and cards,
	// and the shop's real-money buttons (one per id of shopIds, comma separated).
	public static void DebriefScene(string shopIds) {
		BootScene();
		MissionsInterface();
		GameObject ui = GameObject.Find("boot").transform.Find("ui").gameObject;
		List<GameObject> pages = new List<GameObject>();
		foreach (string name in new[] { "sc_debrief", "sc_debrief2", "sc_debriefTimeAttack" }) {
			pages.Add(Obj(ui, name, typeof(UIPage), typeof(DebriefPage)));
			pages[pages.Count - 1].GetComponent<UIPage>().group = "debrief";
		}
		foreach (string name in new[] { "hud_lengthThisRun", "allButtons", "allButtonsTimeAttack", "leaderboardContinue", "sc_shop", "pop_usePinata", "sc_pinata", "sc_gameEnd" })
			pages.Add(Obj(ui, name, typeof(UIPage)));
		foreach (string name in popups) if (name != "pop_candyReceived") pages.Add(Popup(ui, name));
		Host.Prefab("Pages/pop_candyReceived", () => Popup(null, "pop_candyReceived"));
		Obj(ui, "pop_usePinata/bt_usePinata", typeof(UIButton));
		Obj(ui, "pop_usePinata/bt_noPinata", typeof(UIButton)).GetComponent<UIButton>().function = "NoPinata";
		Obj(ui, "sc_pinata/bt_pinata", typeof(UIButton));

		GameObject tally = Obj(ui, "debriefPanel");
		foreach (string name in new[] { "fieldCashThisRun", "fieldTotalCashThisRun", "fieldTotalCash", "fieldTotalMultiplier", "fieldTotalPoints",
			"fieldFriendMultiplier", "fieldRiftLevel", "moneyachiMult", "newGameMultiplier", "nextAvailableMoneyachiMult", "numAvailableMoneyachiMult",
			"pickpocketMultiplier", "flashSaleOriginalPrice", "flashSaleRebatePrice" })
			Obj(tally, name, typeof(UIItem), typeof(tk2dTextMesh));
		Obj(tally, "flashSaleOriginalPriceDynamic", typeof(UIItem), typeof(TextMesh));
		Obj(tally, "flashSaleRebatePriceDynamic", typeof(UIItem), typeof(TextMesh));
		foreach (string name in new[] { "TotalCashThisRun", "moneyachiDisplay2", "moneyachiMultCont", "riftLevel", "startingCashField", "urgentToRecharge", "pointer" })
			Obj(tally, name, typeof(UIItem));
		Obj(tally, "moneyachiDisplay", typeof(UIItem), typeof(tk2dSprite));
		Obj(tally, "bt_goToMoneyachi", typeof(UIButton));
		Obj(tally, "bt_GoToShopInDebrief", typeof(UIButton)).GetComponent<UIButton>().function = "GotoShopFromGameplayInDebrief";
		foreach (string name in new[] { "pickpocketCard", "timedDoubleCard", "newGameCard", "permaDoubleCard" }) {
			Obj(tally, name + "/fuels");
			Obj(tally, name, typeof(UIItem), typeof(UIDebriefCard)).SetActive(false);
		}
		Obj(tally, "permaDoubleCard/percentClip", typeof(MeshRenderer), typeof(tk2dClippedSprite));
		CandyBarObject(tally, "CandyBarInDebrief").GetComponent<CandyBar>().isTimeAttack = true;

		// The flash sale's card, and the shop's page with its buttons.
		ui.transform.Find("sc_newSale").gameObject.AddComponent<GAF2PartsPopup>().myCard = ShopCard(Obj(ui, "sc_newSale/card"), typeof(ProxyForMoneyShop));
		GameObject shop = Obj(ui, "sc_BuyWithMoney", typeof(UIPage));
		pages.Add(shop);
		foreach (string id in shopIds.Split(',')) {
			if (id == "") continue;
			GameObject b = ShopCard(Obj(shop, id), typeof(BuyWithMoneyButton));
			BuyWithMoneyButton buy = b.GetComponent<BuyWithMoneyButton>();
			buy.myBuy = id;
			buy.myBuyFlash = id + "_flash";
			buy.myBuys = new string[0];
			b.transform.Find("title").GetComponent<tk2dTextMesh>().text = "offer " + id;
			b.SetActive(true);
		}
		foreach (GameObject page in pages) page.SetActive(false);
		Host.Prefab("Backgrounds/HiDistanceField", () => { GameObject g = new GameObject("HiDistanceField"); g.AddComponent<HiDistance>(); Obj(g, "text", typeof(tk2dTextMesh)); return g; });
	}

	// A shop card (a flash card or a button): sprite, "graph", "title", "description", "myFlash"; left inactive
	// when it's a button so its values go in before it wakes.
	static GameObject ShopCard(GameObject card, Type kind) {
		foreach (string part in new[] { "title", "description" }) Obj(card, part, typeof(tk2dTextMesh));
		Obj(card, "graph", typeof(tk2dSprite));
		Obj(card, "myFlash");
		card.SetActive(false);
		card.AddComponent<tk2dSprite>();
		if (kind == typeof(ProxyForMoneyShop)) {
			card.AddComponent<ProxyForMoneyShop>().isFlash = true;
			card.SetActive(true);
		} else card.AddComponent<BuyWithMoneyButton>();
		return card;
	}

	// A popup page: the unlock card's parts and its close button.
	static GameObject Popup(GameObject ui, string name) {
		GameObject page = Obj(ui, name);
		foreach (string part in new[] { "title", "cardTitle", "description" }) Obj(page, part, typeof(tk2dTextMesh), typeof(I2.Loc.Localize));
		Obj(page, "icon", typeof(tk2dSprite));
		Obj(page, "bt_close", typeof(UIButton)).GetComponent<UIButton>().function = "Close";
		page.AddComponent<UIBBPopup>();
		return page;
	}

	// The candy gauge: "gauge" (its fill), "gauge/CenterMe/dustLeft", "CenterMe2/numCandies"; the candy it
	// sends flying is the "candyForBar" prefab.
	static GameObject CandyBarObject(GameObject parent, string name) {
		GameObject bar = Obj(parent, name);
		Obj(bar, "gauge", typeof(tk2dClippedSprite));
		Obj(bar, "gauge/CenterMe/dustLeft", typeof(tk2dTextMesh));
		Obj(bar, "CenterMe2/numCandies", typeof(tk2dTextMesh));
		Obj(bar, "x2");
		Host.Prefab("candyForBar", () => { GameObject g = new GameObject("candyForBar"); g.AddComponent<CandyForBar>(); return g; });
		bar.AddComponent<UIItem>();
		bar.AddComponent<CandyBar>();
		return bar;
	}

	// The level at the run's end: its helper and the hero, on the ground with no speed left, so that the
	// run ends on its own a second later.
	public static GameHelper DebriefLevel() {
		GameHelper helper = HeroLevel(0).GetComponentInParent<GameHelper>();
		helper.levelContainer = Obj(helper.gameObject, "container").transform;
		return helper;
	}

	// The debrief's popups shown now: each is noted (with its title term) and closed as the player would.
	static void ClosePopups(List<string> shown) {
		foreach (string name in popups) {
			UIPage page = UI.GetPage(name);
			if (page == null || !page.gameObject.activeSelf || !UIControl.canControl) continue;
			string term = page.transform.Find("title").GetComponent<I2.Loc.Localize>().Term;
			shown.Add(string.IsNullOrEmpty(term) ? name : name + "(" + term + ")");
			Host.TapOn(page.transform.Find("bt_close").gameObject);
		}
		// The missions page (when the scene has one): its rewards are taken and it is left with continue.
		Component next = UI.Get("missionContinue");
		if (next != null && next.gameObject.activeInHierarchy && UIControl.canControl) {
			if (!shown.Contains("sc_missionsInDebrief")) shown.Add("sc_missionsInDebrief");
			Host.TapOn(next.gameObject);
		}
		// The pinata offer is taken; the pinata, broken.
		foreach (string name in new[] { "pop_usePinata/bt_usePinata", "sc_pinata/bt_pinata" }) {
			UIPage page = UI.GetPage(name.Split('/')[0]);
			if (page == null || !page.gameObject.activeSelf || !UIControl.canControl) continue;
			shown.Add(page.name);
			Host.TapOn(page.transform.Find(name.Split('/')[1]).gameObject);
		}
	}

	static string Text(string name) { return UI.Get<tk2dTextMesh>(name).text; }

	// A run ends with the options' outcome; the debrief's popups are closed as they come, then its tally runs.
	// skip=N taps the page N frames into the tally (fast forward). sale=<id> may name a sale that no shop button has
	// (with shop= empty, so that no button answers for it).
	[Job("debrief")]
	static void DebriefJob(Options o) {
		DebriefScene(o.Str("shop", "t10_doublegolds"));
		Progress p = SaveObject.Get<Progress>();
		KongStats k = SaveObject.Get<KongStats>();
		p.golds = o.Int("golds", 5000);
		p.ngp = o.Int("ngp", 0);
		p.cashMultFromNewGameLevel = o.Int("ngpLevel", 1);
		p.timeAttackOpen = o.Flag("ta");
		p.bestDistance = p.bestDistanceTA = o.Float("best", 1000) * 100;
		p.currentSale = o.Str("sale", null);
		p.timeAttackTotalPoints = o.Int("points", 0);
		p.candiesTotal = o.Int("candies", 3);
		k.NL = o.Int("NL", 3);
		k.NLM = o.Float("NLM", 2);
		GameHelper helper = DebriefLevel();
		GameMaster.playerStats.killMoney = o.Int("kill", 1000);
		GameMaster.playerStats.doubleMoney = o.Flag("double");
		foreach (string e in o.Str("events", "FirstPogoHit,Pineapple").Split(','))
			if (e != "") GameMaster.playerStats.specialEvents.Add((SpecialEvent)Enum.Parse(typeof(SpecialEvent), e));
		GameMaster.multiplier = o.Float("multiplier", 2);
		helper.distance = o.Float("distance", 1234.5f) * 100;
		MainChar.instance.pickpocket = o.Float("pickpocket", 1.2f);
		if (o.Int("coin", 0) > 0) Obj(helper.gameObject, "coin", typeof(Currency)).GetComponent<Currency>().value = o.Int("coin", 0);

		List<string> shown = new List<string>(), steps = new List<string>();
		string page = null, goldsBefore = null;
		int start = 0, end = 0, skip = o.Int("skip", -1);
		for (int f = 1; f <= 900 && end == 0; f++) {
			ClosePopups(shown);
			Host.Frame();
			foreach (string name in new[] { "sc_debrief", "sc_debrief2", "sc_debriefTimeAttack" })
				if (page == null && UI.GetPage(name).gameObject.activeSelf) { page = name; start = f; goldsBefore = Text("fieldTotalCash"); }
			if (page == null) continue;
			if (f - start == skip) Host.TapOn(UI.GetPage(page).gameObject);
			string step = Text("fieldTotalMultiplier");
			if (step != "0" && (steps.Count == 0 || steps[steps.Count - 1] != step)) steps.Add(step);
			if (UI.GetPage(p.timeAttackOpen ? "allButtonsTimeAttack" : "allButtons").gameObject.activeSelf && !Debrief.inst.InDebrief) end = f;
		}
		// The candy gauge of time attack goes on after the tally.
		for (int f = 0; f < 600 && p.timeAttackOpen; f++) {
			ClosePopups(shown);
			Host.Frame();
		}
		Print("popups", shown.Count == 0 ? "none" : string.Join(", ", shown));
		Print("page", page);
		Print("multiplier steps", string.Join(", ", steps));
		Print("cash this run", Text("fieldCashThisRun"));
		Print("total this run", Text("fieldTotalCashThisRun"));
		Print("golds before", goldsBefore);
		Print("golds after", p.golds + " (shown " + Text("fieldTotalCash") + ")");
		Print("tally frames", end - start);
		Print("moneyachi", Text("moneyachiMult") + ", sprite " + UI.Get<tk2dSprite>("moneyachiDisplay").CurrentSprite.name);
		foreach (KeyValuePair<string, long> s in KongregateAPI.GetAPI().Stats.submissions) Print("submitted " + s.Key, s.Value);
		HiDistance record = UnityEngine.Object.FindObjectOfType<HiDistance>();
		Print("record marker", record == null ? "none" : record.GetComponentInChildren<tk2dTextMesh>().text);
		if (p.timeAttackOpen) {
			Print("points", Text("fieldTotalPoints") + " (total " + p.timeAttackTotalPoints + ", level " + p.timeAttackTotalLevel + ")");
			Transform bar = UI.Get("CandyBarInDebrief").transform;
			Print("gauge", bar.Find("gauge").GetComponent<tk2dClippedSprite>().clipTopRight.x + ", candies " + bar.Find("CenterMe2/numCandies").GetComponent<tk2dTextMesh>().text);
		}
		if (shown.Contains("sc_newSale")) {
			Host.Frame(2);
			Print("sale card", UI.Get("sc_newSale").transform.Find("card/title").GetComponent<tk2dTextMesh>().text + ", prices " + UI.Get<TextMesh>("flashSaleOriginalPriceDynamic").text + "/" + UI.Get<TextMesh>("flashSaleRebatePriceDynamic").text);
		}
		if (KongregateGameObject.instance.adsRequested.Count > 0) Print("ads requested", string.Join(", ", KongregateGameObject.instance.adsRequested));
		if (o.Flag("moneyachi")) {
			Host.TapOn(UI.Get("bt_goToMoneyachi").gameObject);
			ClosePopups(shown);
			Print("after the moneyachi zone", Text("moneyachiMult") + ", recharge button " + UI.Get("bt_goToMoneyachi").gameObject.activeSelf);
		}
		Host.TapOn(UI.Get("bt_GoToShopInDebrief").gameObject);
		Host.Frame();
		Print("shop button", "state " + PuppetMaster.gameState + ", shop shown " + UI.GetPage("sc_shop").gameObject.activeSelf + ", debrief shown " + UI.GetPage(page).gameObject.activeSelf);
		SaveObject.Load();
		Print("saved golds", SaveObject.Get<Progress>().golds);
	}
}
