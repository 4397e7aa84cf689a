using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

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
	public static int amountOfAssignedCandies;
	public static GameObject pointer;
	public static bool saveMe;
	public static bool shouldSpawnCandyClonerCard;
	public static GameObject currentBuySection;
	public static void BeginADMultiplierTimer() { }
	public static int GetAmountOfFreeCandies() { return default(int); }
	public static int GetAmountOfCandiesRaw() { return default(int); }
	public static void ResetSelectionInShop() { }
	public static Progress RealProgress() { return default(Progress); }
	public static void PostScore() { }
	public static void CheckEarn() { }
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
	public void AdFailed() { }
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
	// The screen flashes white: the interface's "flash" sprite shows, then fades out.
	public void Flash() {
		tk2dSprite flash = UI.Get<tk2dSprite>("flash");
		flash.gameObject.SetActive(true);
		flash.color = Color.white;
		flash.DOSpriteColor(new Color(1f, 1f, 1f, 0f), 0.3f).OnComplete(() => flash.gameObject.SetActive(false));
	}
}
