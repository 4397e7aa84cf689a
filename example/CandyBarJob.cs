using System.Collections.Generic;
using UnityEngine;

// The candy gauge: shown as saved, then brought up to what was earned since, a level at a time.
public static partial class Program {
	static string Gauge(CandyBar bar) {
		return "fill " + bar.transform.Find("gauge").GetComponent<tk2dClippedSprite>().clipTopRight.x + ", text \"" + bar.transform.Find("gauge/CenterMe/dustLeft").GetComponent<tk2dTextMesh>().text
			+ "\", candies " + bar.transform.Find("CenterMe2/numCandies").GetComponent<tk2dTextMesh>().text;
	}

	// Normal mode (the shop's gauge): the save's candies (level) and dust, then toLevel/toDust earned since.
	// Time attack (ta, the debrief's gauge): taLevel and points, then a run's gain of points. assigned candies
	// are in the new game plus shop; the candy cloner (two candies a level) is the save's, bought in an earlier run.
	[Job("candybar")]
	static void CandyBarJob(Options o) {
		bool ta = o.Flag("ta");
		BootScene();
		I2.Loc.LocalizationManager.terms["time travel exp bar desc"] = "to the next candy";
		I2.Loc.LocalizationManager.terms["timeattacklvl"] = "level ";
		Progress p = SaveObject.Get<Progress>();
		p.candiesTotal = o.Int("level", 2);
		p.candyDust = o.Int("dust", 60);
		p.overclockLevel = o.Int("assigned", 1);
		p.timeAttackTotalLevel = o.Int("taLevel", 0);
		p.timeAttackTotalPoints = o.Int("points", 0);
		GameObject ui = GameObject.Find("boot").transform.Find("ui").gameObject;
		Popup(ui, "pop_forDebrief").SetActive(false);
		Host.Prefab("Pages/pop_candyReceived", () => Popup(null, "pop_candyReceived"));
		CandyBar bar = CandyBarObject(ui, ta ? "CandyBarInDebrief" : "CandyBarInShop").GetComponent<CandyBar>();
		bar.isTimeAttack = ta;
		bar.UpdateGauge(FPI.GetAmountOfCandiesRaw(), FPI.amountOfAssignedCandies, ta ? p.timeAttackTotalPoints : p.candyDust, true);
		Print("start", Gauge(bar));

		int levels = 0;
		Master.caller.Listen("newLevel", () => levels++);
		if (ta) p.timeAttackTotalPoints += o.Int("gain", 1500);
		else {
			p.candiesTotal = o.Int("toLevel", 4);
			p.candyDust = o.Int("toDust", 30);
		}
		bar.UpdateGauge(FPI.GetAmountOfCandiesRaw(), FPI.amountOfAssignedCandies, ta ? p.timeAttackTotalPoints : p.candyDust, false);
		HashSet<int> flown = new HashSet<int>();
		List<string> shown = new List<string>(), counts = new List<string> { bar.transform.Find("CenterMe2/numCandies").GetComponent<tk2dTextMesh>().text };
		for (int f = 0; f < 900; f++) {
			ClosePopups(shown);
			Host.Frame();
			foreach (CandyForBar candy in Object.FindObjectsOfType<CandyForBar>()) flown.Add(candy.GetInstanceID());
			string count = bar.transform.Find("CenterMe2/numCandies").GetComponent<tk2dTextMesh>().text;
			if (counts[counts.Count - 1] != count) counts.Add(count);
		}
		Print("levels", levels);
		Print("candies flown", flown.Count);
		Print("count shown", string.Join(", ", counts));
		Print("popups", shown.Count == 0 ? "none" : string.Join(", ", shown));
		Print("end", Gauge(bar));
		if (ta) Print("time attack", "level " + p.timeAttackTotalLevel + ", points " + p.timeAttackTotalPoints + ", opponents 6 " + p.opponents6Available + ", gummy boost " + p.gummyBoostAvailable);
	}
}
