using System;
using System.Collections.Generic;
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
		GameMaster.caller.ListenEcho<bool>("usePinata", OfferPinata);
		SaveObject.Load();
		Master.caller.Call("SaveUpdated");
		MissionSave missions = SaveObject.Get<MissionSave>();
		MissionMaster2.StartWithLoadedLists(missions.activeMissions, missions.finishedIds, missions.unlocks, missions.unlockAll);
		Master.caller.Listen("PauseGame", () => { if (MissionMaster2.started) MissionMaster2.PauseGameplaySession(); });
		Master.caller.Listen("ResumeGame", () => { if (MissionMaster2.started) MissionMaster2.ResumeGameplaySession(); });
		gameObject.AddComponent<KongregateGameObject>();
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
	public static void BeginADMultiplierTimer() { }
	public static int GetAmountOfFreeCandies() { return default(int); }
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
	public static void AddDustInMissionPage() { }
	public static bool boughtAll() { return default(bool); }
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
	bool OfferPinata() {
		loto.finishPinataCallback = Debrief.inst.DecideNextDebriefScreen;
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
	public void ShowLastBossLifebar() { }
	public void HideMe(UIItem item) { }
	public void SpawnCandyClonerCard() { }
	public void UpdateMissionQueueShown(bool a, bool b) { }
	public void updateDust(long dust) { }
	public void GiveCandy() { }
	public void CheckForPopupsAndFingers() { }
	public bool HasNotGotBuffedOut() { return default(bool); }
	public void NewGamePlusActivate3(NewGamePlusShop shop) { }
	public void CardFlip2(ProxyForMoneyShop card, bool unknownFlag) { }
	public void OpenCard(Vector3 position, int index, int total) { }
	public void RegisterToCenter2(Transform t) { }
	public void UpdateRecipeNumber() { }
	public void HalfRecipes() { }
	public void FinishedRecipes() { }
	public void Flash() { }
}
