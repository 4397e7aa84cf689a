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

	// A mission of the data file joins the missions and answers "GetAvailableMissions" while available.
	static void AddMission(Mission2 mission) {
		MissionMaster2.AddMission(mission);
		MissionMaster2.caller.ListenEcho<Mission2>("GetAvailableMissions", () => mission.state == Mission2State.available ? mission : null);
	}

	// The debrief's missions page, once its strips show: its candy gauge shows the saved candies and
	// dust, the accomplished missions light up, then they are collected slot by slot.
	static void MissionPageFlow() {
		UI.Get<CandyBar>("CandyBarInMissions").UpdateGauge(GetAmountOfCandiesRaw(), amountOfAssignedCandies, SaveObject.Get<Progress>().candyDust, true);
		PuppetMaster.WaitToDo(() => Master.caller.Call("ShowCompletedMissions"), 10);
		PuppetMaster.WaitToDo(() => UI.Get<MissionPageForDebrief>("sc_missionsInDebrief").VerifyIfMissionsCompleted(), 60);
	}

	// A listener that a repeated start or run would add again joins its caller only once.
	internal static void ListenOnce(Caller caller, string id, Action action) {
		caller.CancelListen(id, action);
		caller.Listen(id, action);
	}

	static void PauseMissions() {
		if (MissionMaster2.started) MissionMaster2.PauseGameplaySession();
	}

	static void ResumeMissions() {
		if (MissionMaster2.started) MissionMaster2.ResumeGameplaySession();
	}

	void Awake() {
		inst = this;
		// The interface's camera is the one under the boot object.
		UI.camera = GetComponentInChildren<Camera>(true);
		DontDestroyOnLoad(gameObject);
		loto = new Loto();
		PuppetMaster.GetStaticPuppet(GameState.None);
		GameMaster.Initialize();
		SaveObject.Load();
		Master.caller.Call("SaveUpdated");
		MissionSave missions = SaveObject.Get<MissionSave>();
		// The definitions are added once (a later start only resets them); the lists are saved once the
		// debrief's missions page has refilled the slots. The start's listeners join the callers once,
		// however many starts there were.
		if (MissionMaster2.allMissions.Count == 0) {
			MissionList list = JsonUtility.FromJson<MissionList>(Resources.Load<TextAsset>("Missions").text);
			foreach (Mission2 mission in list.missions) AddMission(mission);
			foreach (Mission2 mission in list.timedMissions) AddMission(mission);
		}
		ListenOnce(Master.caller, "refreshMissions", SaveObject.Save);
		ListenOnce(Master.caller, "ShowMissionStrips", MissionPageFlow);
		ListenOnce(Master.caller, "PauseGame", PauseMissions);
		ListenOnce(Master.caller, "ResumeGame", ResumeMissions);
		GameMaster.caller.CancelListenEcho<bool>("usePinata", OfferPinata);
		GameMaster.caller.ListenEcho<bool>("usePinata", OfferPinata);
		MissionMaster2.StartWithLoadedLists(missions.activeMissions, missions.finishedIds, missions.unlocks, missions.unlockAll);
		// The run's end resets the per-run missions (their listeners come first): what it leaves is saved.
		ListenOnce(MissionMaster2.caller, "runEndResetTrigger", SaveObject.Save);
		gameObject.AddComponent<KongregateGameObject>();
		KongregateGameObject.instance.purchaseSucceeded = OnPurchaseSucceeded;
	}

	// The store's receipt: the saved flags of the product's offer are set (the bundle sets the four it
	// holds), the cards are told, and the double golds bought during a debrief (its page up, the run
	// credited: the tally has begun) credit the run at once; then all is saved.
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
		Master.caller.Call("updateNewPurchase");
		if (!hadDoubleGolds && stats.bg && PuppetMaster.gameState == GameState.Debrief && Debrief.debriefStep > 0) Debrief.inst.ShowDebriefShowDoublePerma2AfterSale();
		SaveObject.Save();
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
		if (saveMe) {
			saveMe = false;
			SaveObject.progressCloud = RealProgress();
			SaveObject.Save();
		}
		if ((int)times.now != lastSecond) {
			lastSecond = (int)times.now;
			Master.caller.Call("UpdateTime");
		}
	}
	// The money multiplier of new game plus: the candies put in its stripe.
	public static float moneyMultWithNewGame {
		get { return CharacterStats.cashMultiplier(SaveObject.Get<Progress>().cashMultFromNewGameLevel); }
	}
	// The candies put in the four stripes of the new game plus shop.
	public static int amountOfAssignedCandies {
		get {
			Progress p = SaveObject.Get<Progress>();
			return p.overclockLevel + p.cashMultFromNewGameLevel + p.startingCashLevel + p.tokenMultiplierLevel;
		}
	}
	// The tutorial's finger, in the interface.
	public static GameObject pointer {
		get { Component c = UI.Get("pointer"); return c == null ? null : c.gameObject; }
	}
	// Set when the progress should be saved: the next tick of the clock saves it.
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
	public static void ResetSelectionInShop() {
		currentBuySection = null;
	}
	// The progress that the cloud save keeps.
	public static Progress RealProgress() {
		return SaveObject.Get<Progress>();
	}
	// The best time attack distance becomes the player's score on the friends leaderboard.
	public static void PostScore() {
		if (GS.FBManager.instance.myEntry != null) {
			GS.FBManager.instance.myEntry.score = (long)(SaveObject.Get<Progress>().bestDistanceTA * 0.01f);
		}
	}
	// The golds earned so far go to the Kongregate stats.
	public static void CheckEarn() {
		Kongregate.KongregateAPI.GetAPI().Stats.Submit("earn", SaveObject.Get<KongStats>().earn);
	}
	// A mission's candy reached the missions page: one dust more (the dust a candy needs makes it a
	// candy), and the page's candy gauge fills toward it (the gauge's end calls
	// "finishUpdateDustGauge"); without the candy cloner, its card will be offered.
	public static void AddDustInMissionPage() {
		Progress progress = SaveObject.Get<Progress>();
		progress.candyDust++;
		progress.candyDustThisGame++;
		long needed = ShopStats.DustNeeded(progress.candiesTotal);
		if (progress.candyDust >= needed) {
			progress.candiesTotal = progress.candiesTotal + 1;
			progress.candyDust -= needed;
			// The gauge's level-up outlasts the page's fallback continue: it is counted from now.
			PuppetMaster.CancelWaitToDo("canContinueShotgun");
			PuppetMaster.WaitToDo(UI.Get<MissionPageForDebrief>("sc_missionsInDebrief").CanContinue0, 200, "canContinueShotgun");
		}
		UI.Get<CandyBar>("CandyBarInMissions").UpdateGauge(GetAmountOfCandiesRaw(), amountOfAssignedCandies, progress.candyDust, false);
		if (!SaveObject.Get<KongStats>().dc) shouldSpawnCandyClonerCard = true;
	}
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
	// The unlock the popup tells of is saved once the popup closes (not during the first opponent
	// tutorial, as at the debrief's other save points).
	public void ShowUnlockPopup() {
		Action saveUnlock = null;
		saveUnlock = delegate {
			Master.caller.CancelListen("finishedPopup", saveUnlock);
			if (firstOpponentTuto) return;
			SaveObject.progressCloud = RealProgress();
			SaveObject.Save();
		};
		Master.caller.Listen("finishedPopup", saveUnlock);
	}
	public void BeginPinataBought(bool unknownFlag) {
		loto.Begin();
	}
	// The debrief's shop button: the run's session ends and the shop shows.
	public void GotoShopFromGameplayInDebrief(object unknownArg) {
		UI.HideGroup("debrief", false, false);
		PuppetMaster.gameState = GameState.None;
		GameMaster.EndSession();
		UI.GetPage("sc_shop", true).Show();
	}
	public void UpdateMissionScreens() {
		Master.caller.Call("refreshMissions");
	}
	// The pinata opportunity of a run that hit the ad gummy: the offer shows, its yes button asks for the
	// ad, its no button (NoPinata) declines; either way the debrief goes on when the pinata is over.
	static bool OfferPinata() {
		inst.loto.finishPinataCallback = Debrief.inst.DecideNextDebriefScreen;
		UI.GetPage("pop_usePinata").Show();
		UI.GetButton("bt_usePinata").SetInvoke(delegate { Debrief.inst.ShowAdFromGummy(); });
		return true;
	}
	// The ad was watched: the pinata plays.
	public void ShowPinata2() {
		UI.GetPage("pop_usePinata").Hide();
		loto.Begin();
	}
	public void NoPinata(object unknownArg) {
		UI.GetPage("pop_usePinata").Hide();
		loto.Finish();
	}
	// Each second of the moneyachi countdown, the ad multiplier cards follow the time.
	public void OntimeUpdateInScreen() {
		UI.caller.Call("UpdateAdMult");
	}
	// The last boss's lifebars and name show.
	public void ShowLastBossLifebar() {
		UI.GetPage("bossHealth").Show();
	}
	// The missions page is done: it hides and the debrief goes on to its next screen.
	public void HideMe(UIItem item) {
		item.GetComponent<UIPage>().Hide();
		Debrief.inst.DecideNextDebriefScreen();
	}
	// The candy cloner's card is offered on the missions page, once for the candies just earned.
	public void SpawnCandyClonerCard() {
		shouldSpawnCandyClonerCard = false;
		Puppet.instantiate("Cards/candyClonerCard", UI.Get("sc_missionsInDebrief").transform.position, UI.Get("sc_missionsInDebrief").transform);
	}
	// The hud's mission icons show the slots as they are now: each is turned off and shown again, which
	// rereads its slot (an empty slot's icon stays hidden).
	public void UpdateMissionQueueShown(bool a, bool b) {
		foreach (MissionIcon icon in FindObjectsOfType<MissionIcon>()) icon.gameObject.SetActive(false);
		Master.caller.Call("showMissionIcons");
	}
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
	// The levels are chosen: new game plus begins, keeping half the recipe pieces (rounded up).
	public void NewGamePlusActivate3(NewGamePlusShop shop) {
		Progress progress = SaveObject.Get<Progress>();
		progress.ngp++;
		progress.recipePieces = Mathf.CeilToInt(progress.recipePieces / 2f);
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
	List<GameObject> openCards = new List<GameObject>();
	// A reward card of a mission's tier (a super card when Loto.isSuper) flies from the strip onto the
	// shade, to its place among the total, and turns face up; after the last, the missions page may go
	// on. The first card of a mission puts away the cards of the one before.
	public void OpenCard(Vector3 position, int index, int total) {
		if (index == 1) {
			foreach (GameObject old in openCards) old.GetComponent<Puppet>().Pool();
			openCards.Clear();
		}
		Transform shade = UI.Get("ShadeForCards").transform;
		GameObject card = Puppet.instantiate(Loto.isSuper ? "Cards/superCard" : "Cards/card", position, shade);
		openCards.Add(card);
		Vector3 to = shade.position + new Vector3((index - (total + 1) / 2f) * 150, 0, -10);
		DOTween.To(() => card.transform.position, x => card.transform.position = x, to, 0.25f).SetEase(Ease.OutQuad);
		card.transform.localScale = new Vector3(0, 1, 1);
		card.transform.DOScale(1, 0.15f).SetDelay(0.25f).OnComplete(() => {
			if (index == total) UI.Get<MissionPageForDebrief>("sc_missionsInDebrief").CanContinue();
		});
	}
	// A strip back on the missions page is centred again with the others.
	public void RegisterToCenter2(Transform t) {
		t.GetComponentInParent<CenterMe>().GetRends();
	}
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
	// The screen flashes white: the interface's "flash" sprite shows, then fades out.
	public void Flash() {
		tk2dSprite flash = UI.Get<tk2dSprite>("flash");
		flash.gameObject.SetActive(true);
		flash.color = Color.white;
		flash.DOSpriteColor(new Color(1f, 1f, 1f, 0f), 0.3f).OnComplete(() => flash.gameObject.SetActive(false));
	}
}
