/*
 * A recipe thumbnail that shows either the unlock button with its piece cost or the open button.
 * It switches between them on the "UpdateRecipesUnlocked" broadcast, and it answers the
 * "ArecipeIsAvailable" echo query. UnlockMe spends pieces, records the recipe, broadcasts and
 * saves.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RecipeThumb : MonoBehaviour
{
	
	public string myRecipe;
	
	public int numPiecesNeeded;
	
	GameObject btWatch, btUnlock;
	tk2dTextMesh numToUnlock;
	
	void Awake() {
		Master.caller.Listen("UpdateRecipesUnlocked", OnUpdate);
		Master.caller.ListenEcho("ArecipeIsAvailable", CheckifAvailable);
		btUnlock = transform.Find("bt_unlock").gameObject;
		btWatch = transform.Find("bt_open").gameObject;
		
		numToUnlock = btUnlock.GetComponentInChildren<tk2dTextMesh>();
	}

	bool CheckifAvailable() {
		// The echo query is true only when the saved pieces cover the cost and this recipe is not
		// unlocked yet.
		return SaveObject.Get<Progress>().recipePieces >= numPiecesNeeded && !SaveObject.Get<Progress>().unlockedRecipes.Contains(myRecipe);
	}

	void OnUpdate() {
		if(SaveObject.Get<Progress>().unlockedRecipes.Contains(myRecipe)) {
			Unlocked();
		}
		else {
			Locked();
		}
	}

	void Unlocked() {
		btUnlock.SetActive(false);
		btWatch.SetActive(true);
	}
	
	void Locked() {
		btUnlock.SetActive(true);
		btWatch.SetActive(false);
		
		numToUnlock.text = numPiecesNeeded.ToString();
	}

	void OnDestroy() {
		Master.caller.CancelListen("UpdateRecipesUnlocked", OnUpdate);
		Master.caller.CancelListenEcho("ArecipeIsAvailable", CheckifAvailable);
	}
	
	internal void UnlockMe() {
		// The cost is deducted; with 5 pieces and 3 needed, 2 remain.
		if(SaveObject.Get<Progress>().recipePieces >= numPiecesNeeded) {
				SaveObject.Get<Progress>().unlockedRecipes.Add(myRecipe);
				SaveObject.Get<Progress>().recipePieces -= numPiecesNeeded;
				MissionMaster2.Increment("recipeUnlocked", 1);
				Master.caller.Call("UpdateRecipesUnlocked");
				FPI.inst.UpdateRecipeNumber();
			
			// Reaching 2 unlocked recipes at kirbyLevel 0 triggers HalfRecipes, and exactly 4
			// triggers FinishedRecipes.
			if(SaveObject.Get<Progress>().unlockedRecipes.Count >= 2 && SaveObject.Get<Progress>().kirbyLevel == 0) {
				FPI.inst.HalfRecipes();
			}
			if(SaveObject.Get<Progress>().unlockedRecipes.Count == 4) {
				FPI.inst.FinishedRecipes();
			}
			
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
	}
	
}
