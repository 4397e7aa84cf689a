using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The game's hub and its start: the first scene's boot object. It creates the game's lasting parts
/// (timers, save, missions, the ad/billing service) and ticks the game's clock.
/// </summary>
public class FPI : MonoBehaviour {
	public static FPI inst;
	int lastSecond;

	void Awake() {
		inst = this;
		DontDestroyOnLoad(gameObject);
		loto = new Loto();
		PuppetMaster.GetStaticPuppet(GameState.None);
		GameMaster.Initialize();
		SaveObject.Load();
		Master.caller.Call("SaveUpdated");
		MissionSave missions = SaveObject.Get<MissionSave>();
		MissionMaster2.StartWithLoadedLists(missions.activeMissions, missions.finishedIds, missions.unlocks, missions.unlockAll);
		Master.caller.Listen("PauseGame", () => { if (MissionMaster2.started) MissionMaster2.PauseGameplaySession(); });
		Master.caller.Listen("ResumeGame", () => { if (MissionMaster2.started) MissionMaster2.ResumeGameplaySession(); });
		gameObject.AddComponent<KongregateGameObject>();
		KongregateGameObject.instance.purchaseSucceeded = OnPurchaseSucceeded;
	}

	// The store's receipt: the saved flags of the product's offer are set (the bundle sets the four it
	// holds), the cards are told, and the double golds bought during a debrief credit the run at once.
	void OnPurchaseSucceeded(string productId) {
		KongStats stats = SaveObject.Get<KongStats>();
		bool hadDoubleGolds = stats.bg;
		foreach (BuyWithMoneyButton button in BuyWithMoneyButton.buyWithMoneyItems.Values) {
			if (productId != button.myBuyForRealz && productId != button.myBuyForRealzFlash) continue;
			string id = button.myBuy;
			bool all = id == "t30_everything";
			if (id == "t05_doublechest") stats.bc = true;
			if (id == "t06_superpinatas" || id == "t12_superpinatas" || all) stats.sp = true;
			if (id == "t10_doublegolds" || all) stats.bg = true;
			if (id == "t08_noad" || all) stats.na = true;
			if (id == "t10_candycloner" || all) stats.dc = true;
		}
		SaveObject.Save();
		Master.caller.Call("updateNewPurchase");
		if (!hadDoubleGolds && stats.bg && Debrief.inst.InDebrief) Debrief.inst.ShowDebriefShowDoublePerma2AfterSale();
	}

	// The game's clock: now advances, the sale and ad countdowns run down (in seconds), and
	// "UpdateTime" is called each second.
	void Update() {
		Times times = SaveObject.Get<Times>();
		float dt = Time.deltaTime;
		times.now += dt;
		if (SaveObject.Get<Progress>().flashUnlocked && times.nextSale > 0) {
			times.nextSale -= dt;
			if (times.nextSale <= 0) FlashSale.DecideForADiscount();
		}
		if (times.saleFinish > 0) {
			times.saleFinish = Mathf.Max(0, times.saleFinish - dt);
			if (times.saleFinish <= 0) FlashSale.FinishSale();
		}
		if (times.adMultRechargeTimeLeft > 0) times.adMultRechargeTimeLeft = Mathf.Max(0, times.adMultRechargeTimeLeft - dt);
		if ((int)times.now != lastSecond) {
			lastSecond = (int)times.now;
			Master.caller.Call("UpdateTime");
		}
	}
	public static float moneyMultWithNewGame;
	// The candies put in the four stripes of the new game plus shop.
	public static int amountOfAssignedCandies {
		get {
			Progress p = SaveObject.Get<Progress>();
			return p.overclockLevel + p.cashMultFromNewGameLevel + p.startingCashLevel + p.tokenMultiplierLevel;
		}
	}
	public static GameObject pointer;
	public static bool saveMe;
	public static bool shouldSpawnCandyClonerCard;
	public static GameObject currentBuySection;
	// The shop shows another section of offers: the cards flip to it, or take it at once when the shop
	// had none.
	public static void ChangeBuySection(GameObject section) {
		bool first = currentBuySection == null;
		currentBuySection = section;
		Master.caller.Call(first ? "changedBuyWithMoneySectionImmediate" : "changedBuyWithMoneySection");
	}
	// How long a multiplier from the ad cards lasts before it recharges, in seconds.
	public static float adMultRechargeTime = 60 * 60;
	// The ad multiplier is granted (at least 1.5) and its recharge time starts.
	public static void BeginADMultiplierTimer() {
		if (SaveObject.Get<KongStats>().NLM < 1.5f) SaveObject.Get<KongStats>().NLM = 1.5f;
		SaveObject.Get<Times>().adMultRechargeTimeLeft = adMultRechargeTime;
	}
	// Candies earned (two a level with the candy cloner) less those placed in the new game plus levels.
	public static int GetAmountOfFreeCandies() {
		return GetAmountOfCandiesRaw() * (SaveObject.Get<KongStats>().dc ? 2 : 1) - amountOfAssignedCandies;
	}
	// One candy per level of the gauge, in both modes.
	public static int GetAmountOfCandiesRaw() {
		return (int)SaveObject.Get<Progress>().candiesTotal + (int)SaveObject.Get<Progress>().timeAttackTotalLevel;
	}
	public static void ResetSelectionInShop() { }
	public static Progress RealProgress() { return default(Progress); }
	public static void PostScore() { }
	public static void CheckEarn() { }
	public static void AddDustInMissionPage() { }
	public static bool boughtAll() {
		KongStats s = SaveObject.Get<KongStats>();
		return s.bc && s.bg && s.dc && s.na && s.sp;
	}
	public Action afterAdCallback0;
	public Action afterAdCallbackFailed0;
	public Action afterAdUnavailable;
	public Action CustomLoginCallback;
	public Loto loto;
	public bool firstOpponentTuto;
	public bool willUpdateMissions;
	public float totalDistance;
	public Dictionary<string, string> androidLeaderboardDictionairy;
	public void AdFailed() {
		UI.GetPage("pop_adFailed", true).Show();
	}
	public void ShowUnlockPopup() { }
	public void BeginPinataBought(bool unknownFlag) { }
	public void GotoShopFromGameplayInDebrief(object unknownArg) { }
	public void UpdateMissionScreens() { }
	public void ShowPinata2() { }
	public void NoPinata(object unknownArg) { }
	public void OntimeUpdateInScreen() { }
	public void ShowLastBossLifebar() { }
	public void HideMe(UIItem item) { }
	public void SpawnCandyClonerCard() { }
	public void UpdateMissionQueueShown(bool a, bool b) { }
	// The shop's candy gauge shows the dust.
	public void updateDust(long dust) {
		UI.Get<CandyBar>("CandyBarInShop").UpdateGauge(GetAmountOfCandiesRaw(), amountOfAssignedCandies, dust);
	}
	// The candies given away are earned and join the free ones.
	public void GiveCandy() {
		Progress p = SaveObject.Get<Progress>();
		p.candiesTotal = p.candiesTotal + p.candyGiveaway;
		p.candyGiveaway = 0;
		NewGamePlusShop.numFreeCandies = GetAmountOfFreeCandies();
		UI.Get<CandyBar>("CandyBarInShop").UpdateLevel(NewGamePlusShop.numFreeCandies);
		SaveObject.Save();
	}
	// Before the first new game plus, the finger points at the new game button.
	public void CheckForPopupsAndFingers() {
		if (SaveObject.Get<Progress>().ngp == 0) UI.PointTo("bt_yesNewGamePlus", pointer);
	}
	// The overclock is the first buff: until the player has a level of it (or a new game plus), its
	// stripe stays open.
	public bool HasNotGotBuffedOut() {
		return SaveObject.Get<Progress>().ngp == 0 && SaveObject.Get<Progress>().overclockLevel <= 0;
	}
	// The levels are chosen: new game plus begins.
	public void NewGamePlusActivate3(NewGamePlusShop shop) {
		SaveObject.Get<Progress>().ngp++;
		UI.GetPage("pop_confirmNewGamePlus").Hide();
		shop.Hide();
		SaveObject.Save();
	}
	// The card turns edge-on, takes its new content ("FlipTransition") and turns back.
	public void CardFlip2(ProxyForMoneyShop card, bool unknownFlag) {
		card.gameObject.SetActive(true);
		card.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.15f).SetEase(Ease.InSine).OnComplete(() => {
			card.SendMessage("FlipTransition");
			card.transform.DOLocalRotate(Vector3.zero, 0.15f).SetEase(Ease.OutSine);
		});
	}
	public void OpenCard(Vector3 position, int index, int total) { }
	public void RegisterToCenter2(Transform t) { }
	// The recipe book's count, and its badge while a recipe can be unlocked.
	public void UpdateRecipeNumber() {
		UI.Get<tk2dTextMesh>("numRecipes").text = SaveObject.Get<Progress>().unlockedRecipes.Count.ToString();
		UI.Get("recipeAvailable").gameObject.SetActive(Master.caller.Echo("ArecipeIsAvailable"));
	}
	// Half the recipes: the cookinator gets its first level.
	public void HalfRecipes() {
		SaveObject.Get<Progress>().kirbyLevel = 1;
		UI.GetPage("pop_halfRecipes", true).Show();
	}
	// Every recipe: the cookinator's last level.
	public void FinishedRecipes() {
		SaveObject.Get<Progress>().kirbyLevel = 2;
		UI.GetPage("pop_finishedRecipes", true).Show();
	}
	public void Flash() { }
}
