using System;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using UnityEngine;

// The shop: its cards mirroring a section of offers, real-money presses, flash sales, the ad multiplier
// cards.
public static partial class Program {
	static readonly Dictionary<string, string> offerTitles = new Dictionary<string, string> {
		{ "t05_doublechest", "Double chest" }, { "t10_doublegolds", "Double golds" }, { "t08_noad", "No ads" },
		{ "t10_candycloner", "Candy cloner" }, { "t06_superpinatas", "Super pinatas" }, { "t30_everything", "Everything" }
	};
	// The price texts of the cards: their price group leaves the card at its start.
	static readonly List<tk2dTextMesh> cardPrices = new List<tk2dTextMesh>();
	static readonly List<TextMesh> cardDynamicPrices = new List<TextMesh>();

	// A text of the interface (2D Toolkit) with its renderer.
	static tk2dTextMesh Text(GameObject parent, string path, string text = "") {
		tk2dTextMesh t = Obj(parent, path, typeof(MeshRenderer), typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	// A page the game loads from its prefab the first time it asks for it.
	static void PagePrefab(string name) {
		Host.Prefab("Pages/" + name, () => {
			GameObject go = new GameObject(name);
			go.AddComponent<UIPage>();
			return go;
		});
	}

	static bool Shown(string page) {
		UIPage p = UI.GetPage(page);
		return p != null && p.gameObject.activeSelf;
	}

	static float[] Floats(string csv) {
		List<float> values = new List<float>();
		foreach (string v in csv.Split(',', StringSplitOptions.RemoveEmptyEntries)) values.Add(float.Parse(v, CultureInfo.InvariantCulture));
		return values.ToArray();
	}

	// The shop page under the boot object's interface: a section of goods (ShopItem, the first canBuy
	// affordable), a section of real-money offers (BuyWithMoneyButton), one card per slot.
	public static GameObject ShopPage(string[] ids, int canBuy) {
		cardPrices.Clear();
		cardDynamicPrices.Clear();
		GameObject page = Obj(GameObject.Find("boot"), "ui/sc_BuyWithMoney");
		page.SetActive(false);
		page.AddComponent<UIPage>();
		for (int i = 0; i < ids.Length; i++) {
			ShopItem good = Offer(page, "sections/goods/good" + i, "Goody " + i, typeof(ShopItem)).GetComponent<ShopItem>();
			good.shopSlot = i;
			good.canBeBought = i < canBuy;
			BuyWithMoneyButton offer = Offer(page, "sections/premium/" + ids[i], offerTitles.ContainsKey(ids[i]) ? offerTitles[ids[i]] : ids[i], typeof(BuyWithMoneyButton)).GetComponent<BuyWithMoneyButton>();
			Obj(offer.gameObject, "myFlash");
			offer.myBuy = ids[i];
			offer.myBuyFlash = ids[i] + "_flash";
			offer.myBuys = new string[0];
			offer.shopSlot = i;
			Card(page, i);
		}
		page.SetActive(true);
		return page;
	}

	static GameObject Offer(GameObject page, string path, string title, Type kind) {
		GameObject go = Obj(page, path, typeof(tk2dSprite));
		go.GetComponent<tk2dSprite>().SetSprite("ui_shopcard");
		Obj(go, "graph", typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("ui_icon_" + title);
		Text(go, "title", title);
		Text(go, "description", title + "!");
		AddComponent(go, kind);
		return go;
	}

	// A card at cards/slotN/card with its shadow beside it and its price group inside it.
	static void Card(GameObject page, int slot) {
		GameObject holder = Obj(page, "cards/slot" + slot);
		holder.transform.localPosition = new Vector3(200 * slot - 200, 0, 0);
		Obj(holder, "shadow", typeof(MeshRenderer), typeof(CardShadow));
		GameObject card = Obj(holder, "card", typeof(tk2dSprite), typeof(Collider2D), typeof(ProxyForMoneyShop));
		card.GetComponent<ProxyForMoneyShop>().shopSlot = slot;
		Obj(card, "graph", typeof(tk2dSprite));
		Obj(card, "buyable");
		Obj(card, "boughtClip");
		Text(card, "title");
		Text(card, "description");
		cardPrices.Add(Text(card, "price/center/price"));
		Obj(card, "price/center/item", typeof(tk2dSprite));
		cardDynamicPrices.Add(Obj(card, "price/center/priceDynamic", typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>());
		Obj(card, "price/center", typeof(CenterMe));
		Text(card, "price/myFlash/flashPrice");
		Obj(card, "price/myFlash/flashPriceDynamic", typeof(MeshRenderer), typeof(TextMesh));
		Obj(card, "price/cantbuyShade", typeof(MeshRenderer));
	}

	public static ProxyForMoneyShop ShopCard(int slot) {
		return GameObject.Find("boot").transform.Find("ui/sc_BuyWithMoney/cards/slot" + slot + "/card").GetComponent<ProxyForMoneyShop>();
	}

	// What a card shows: its title, its price (the game's price or the store's), and its marks.
	static string CardText(int slot) {
		ProxyForMoneyShop card = ShopCard(slot);
		if (!card.gameObject.activeSelf) return "hidden";
		Transform t = card.transform;
		string price = cardPrices[slot].gameObject.activeSelf ? cardPrices[slot].text : cardDynamicPrices[slot].text;
		return t.Find("title").GetComponent<tk2dTextMesh>().text + ", price " + price
			+ (t.Find("buyable").gameObject.activeSelf ? ", buyable" : "")
			+ (t.Find("boughtClip").gameObject.activeSelf ? ", bought" : "")
			+ (card.available ? "" : ", not pressable");
	}

	// The shop's goods show, then its real-money offers (the cards flip to them); a card is pressed
	// with the store down, then up. The press with the store down shows the "can't buy" page. An offer
	// bought in the save's earlier run (only a test can pay) is shown bought, and its press is ignored.
	[Job("shop")]
	static void ShopJob(Options o) {
		string[] ids = o.Str("items", "t05_doublechest,t10_doublegolds,t08_noad").Split(',');
		int press = o.Int("press", 0);
		BootScene();
		GameObject page = ShopPage(ids, o.Int("canBuy", 1));
		PagePrefab("pop_cantbuy");
		FPI.ChangeBuySection(page.transform.Find("sections/goods").gameObject);
		Host.Frame(5);
		for (int i = 0; i < ids.Length; i++) Print("goods card " + i, CardText(i));

		FPI.ChangeBuySection(page.transform.Find("sections/premium").gameObject);
		Host.Frame(o.Int("midFlip", 14));
		List<string> flipping = new List<string>();
		for (int i = 0; i < ids.Length; i++)
			flipping.Add(ShopCard(i).transform.Find("title").GetComponent<tk2dTextMesh>().text + " at " + Mathf.RoundToInt(ShopCard(i).transform.localRotation.eulerAngles.y));
		Print("mid-flip", string.Join(", ", flipping));
		Host.Frame(30);
		for (int i = 0; i < ids.Length; i++) Print("offers card " + i, CardText(i));
		Transform shadow = ShopCard(0).transform.parent.parent.Find("shadow");
		Print("shadow follows", shadow != null && shadow.GetComponent<CardShadow>().toFollow == ShopCard(0).transform);

		KongregateGameObject store = KongregateGameObject.instance;
		Host.TapOn(ShopCard(press).gameObject);
		Host.Frame();
		Print("can't buy page (store down)", Shown("pop_cantbuy"));
		KongregateGameObject.IAPInitialized = true;
		Host.TapOn(ShopCard(press).gameObject);
		Host.Frame(14);
		Print("analytics (store up)", store.storeAnalytics.Count == 0 ? "none" : store.storeAnalytics[0].Key + " / " + store.storeAnalytics[0].Value);
		Print("purchase asked after 14 frames", store.purchaseRequests.Count);
		Host.Frame();
		Print("purchase asked after 15 frames", string.Join(",", store.purchaseRequests));
		Print("bought after the answer", BuyWithMoneyButton.buyWithMoneyItems[ids[press]].bought);
		Print("pressed card", CardText(press));
	}

	// The last debrief announced a sale (sale, saleLeft seconds); the shop highlights it and counts it
	// down; it ends at the next run; the clock then picks the next sale (nextSale seconds after the
	// start). With no offer in the section to pick from (items=t30_everything, never on sale), no sale.
	[Job("flashsale")]
	static void FlashSaleJob(Options o) {
		string[] ids = o.Str("items", "t05_doublechest,t10_doublegolds,t08_noad,t30_everything").Split(',');
		float saleLeft = o.Float("saleLeft", 3);
		Progress progress = SaveObject.Get<Progress>();
		progress.flashUnlocked = true;
		progress.currentSale = o.Str("sale", "t10_doublegolds");
		progress.wasInSale = true;
		Times times = SaveObject.Get<Times>();
		times.saleFinish = saleLeft;
		times.nextSale = o.Float("nextSale", 6);
		times.flashSold.Add("t30_everything");
		times.flashSold.Add(progress.currentSale);
		SaveObject.Save();
		LocalizationManager.terms["flash sales desc"] = "Ends in";
		LocalizationManager.terms["flash sales desc2"] = "hurry!";
		BootScene();
		LevelScene("Level1");
		GameObject page = ShopPage(ids, 0);
		Text(page, "saleTime/text").transform.parent.gameObject.AddComponent<FlashSaleUpdateTextWithTime>();
		Host.Frame();
		Print("highlighted", Highlighted(ids));
		Print("countdown", page.transform.Find("saleTime/text").GetComponent<tk2dTextMesh>().text);
		Host.Frame(Mathf.RoundToInt(saleLeft * 60));
		Print("countdown at the end", page.transform.Find("saleTime/text").GetComponent<tk2dTextMesh>().text);
		Print("sale after its time", SaveObject.Get<Progress>().currentSale);

		GameMaster.sessionStats.currentLevel = "Level1";
		GameMaster.BeginSession();
		Host.Frame(8);
		Print("sale once a run began", SaveObject.Get<Progress>().currentSale ?? "none");
		page.SetActive(false);
		page.SetActive(true);
		Print("highlighted after", Highlighted(ids));

		int frames = 0;
		while (SaveObject.Get<Times>().nextSale > 0 && frames++ < 36000) Host.Frame();
		Host.Frame(3);
		Print("next sale decided after", Mathf.RoundToInt(Time.time) + " s");
		Print("offered", string.Join(",", FlashSale.allSales));
		Print("next sale", SaveObject.Get<Progress>().currentSale ?? "none");
		Print("flash sold", string.Join(",", SaveObject.Get<Times>().flashSold));
	}

	static string Highlighted(string[] ids) {
		List<string> lit = new List<string>();
		foreach (string id in ids)
			if (BuyWithMoneyButton.buyWithMoneyItems[id].myFlash.activeSelf) lit.Add(id);
		return lit.Count == 0 ? "none" : string.Join(",", lit);
	}

	// The ad multiplier cards under the boot object's interface, shown.
	public static AdMultCard[] AdMultPage(float[] mults) {
		GameObject page = Obj(GameObject.Find("boot"), "ui/sc_moneyachi");
		page.SetActive(false);
		AdMultCard[] cards = new AdMultCard[mults.Length];
		for (int i = 0; i < mults.Length; i++) {
			GameObject card = Obj(page, "card" + i, typeof(AdMultCard));
			cards[i] = card.GetComponent<AdMultCard>();
			cards[i].myMult = mults[i];
			Obj(card, "seen");
			Obj(card, "price/cantbuyShade");
			Obj(card, "bt_see", typeof(UIButton)).GetComponent<UIButton>().function = "OnSelect";
		}
		page.SetActive(true);
		return cards;
	}

	public static string AdMultState(AdMultCard card) {
		if (card.transform.Find("seen").gameObject.activeSelf) return "seen";
		return card.transform.Find("price/cantbuyShade").gameObject.activeSelf ? "locked" : "available";
	}

	static string AdMultStates(AdMultCard[] cards) {
		List<string> states = new List<string>();
		foreach (AdMultCard card in cards) states.Add(card.myMult.ToString(CultureInfo.InvariantCulture) + " " + AdMultState(card));
		return string.Join(", ", states);
	}

	// The ad multiplier cards show; the player selects them in turn (picks). Selecting a locked
	// card (picks=3) changes nothing.
	[Job("admult")]
	static void AdMultJob(Options o) {
		KongStats stats = SaveObject.Get<KongStats>();
		stats.NL = o.Int("NL", 0);
		stats.NLM = o.Float("NLM", 1);
		stats.firstCharge = o.Str("firstCharge", "true") == "true";
		stats.isKongregate = o.Flag("kong");
		SaveObject.Save();
		BootScene();
		PagePrefab("pop_adFailed");
		AdMultCard[] cards = AdMultPage(Floats(o.Str("mults", "1.5,2,2.5,3")));
		Host.Frame();
		Print("cards", AdMultStates(cards));
		foreach (float pick in Floats(o.Str("picks", "1.5,2"))) {
			string p = pick.ToString(CultureInfo.InvariantCulture);
			foreach (AdMultCard card in cards) if (card.myMult == pick) Host.TapOn(card.transform.Find("bt_see").gameObject);
			Host.Frame();
			stats = SaveObject.Get<KongStats>();
			Print("pick " + p, "NLM " + stats.NLM + ", NL " + stats.NL + ", first charge " + stats.firstCharge
				+ ", recharge " + UI.Timify((int)SaveObject.Get<Times>().adMultRechargeTimeLeft)
				+ ", ads asked " + KongregateGameObject.instance.adsRequested.Count + ", failure shown " + Shown("pop_adFailed"));
			Print("cards after " + p, AdMultStates(cards));
		}
		SaveObject.Load();
		Print("saved", "NLM " + SaveObject.Get<KongStats>().NLM + ", recharge " + UI.Timify((int)SaveObject.Get<Times>().adMultRechargeTimeLeft));
	}
}
