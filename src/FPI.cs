using System;
using System.Collections.Generic;
using UnityEngine;

public class FPI {
	public static FPI inst;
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
	public void Flash() { }
}
