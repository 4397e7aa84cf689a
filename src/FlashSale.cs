/*
 * Chooses a random flash sale from the items that the EchoMoneyBuyAvailable echo returns, stores
 * it in Progress and records it in flashSold. DecideForADiscount preloads the buy page and runs
 * checkSale after a wait of 2. FinishSale clears the sale only when the next newGameplaySession
 * event fires.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class FlashSale : MonoBehaviour {

	public static List<string> allSales = new List<string> ();

	public static void DecideForADiscount () {
		UI.PreloadPage ("sc_BuyWithMoney");
		PuppetMaster.WaitToDo (delegate() {
			checkSale ();
		}, 2);
	}

	public static void checkSale(){

		if (!SaveObject.Get<Times> ().flashSold.Contains ("t30_everything")) {
			SaveObject.Get <Times> ().flashSold.Add( "t30_everything");

		}

		allSales.Clear ();

		allSales = new List<string> (Master.caller.Echo<string> ("EchoMoneyBuyAvailable"));

		// If nothing is available, flashSold is reset to only t30_everything and the echo is
		// queried once more.
		if (allSales.Count == 0) {
			SaveObject.Get<Times> ().flashSold.Clear ();
			SaveObject.Get <Times> ().flashSold.Add ("t30_everything");
			allSales = new List<string> (Master.caller.Echo<string> ("EchoMoneyBuyAvailable"));
		}


		if (allSales.Count == 0) {
			FinishSaleForReal ();
		} else {
			SaveObject.Get <Progress> ().currentSale = allSales [Random.Range (0, allSales.Count)];
			SaveObject.Get <Times> ().flashSold.Add(SaveObject.Get <Progress> ().currentSale);
			SaveObject.Get <Progress> ().wasInSale = false;
		}
	}

	public static void FinishSale(){
		Master.caller.Listen ("newGameplaySession", FinishSaleForReal);
	}

	public static void FinishSaleForReal(){
		// Unregisters itself so that a sale finished through FinishSale is cleared once.
		Master.caller.CancelListen ("newGameplaySession", FinishSaleForReal);
		SaveObject.Get <Progress> ().currentSale = null;
		SaveObject.Get <Progress> ().wasInSale = false;
	}
}
