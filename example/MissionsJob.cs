using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The missions: the game's start loads the definitions and the save and fills three slots; a run's
// triggers move them (the hud's icons); on the debrief's missions page the accomplished ones are
// collected (candies, cards) and the slots refilled; the save is written. A trigger that no
// active mission listens to (triggers=recipeUnlocked) moves nothing.
public static partial class Program {
	[Job("missions")]
	static void MissionsJob(Options o) {
		string[] triggers = o.Str("triggers", "startSpecial,touchGround,touchGround,touchGround,specialFinished").Split(',');
		int gap = o.Int("gap", 30);
		BootScene();
		MissionsInterface();
		Print("slots", Slots());

		LevelScene("Level1");
		GameMaster.sessionStats.currentLevel = "Level1";
		GameMaster.BeginSession();
		Host.Frame(6);
		// The run's gameplay raises the triggers ("name:value" sets a value, as the debrief does).
		foreach (string t in triggers) {
			string[] set = t.Split(':');
			if (set.Length > 1) MissionMaster2.Set(set[0], float.Parse(set[1], CultureInfo.InvariantCulture));
			else MissionMaster2.Call(t);
			Host.Frame(gap);
		}
		Print("after the run", Slots());
		Print("icons", Icons());

		// The debrief's missions step (its other steps need the hero and the tally, not built here).
		int gauges = 0;
		bool refreshed = false;
		Master.caller.Listen("finishUpdateDustGauge", () => gauges++);
		Master.caller.Listen("refreshMissions", () => refreshed = true);
		Progress progress = SaveObject.Get<Progress>();
		long dust = progress.candyDustThisGame;
		Master.caller.Call("ShowMissionStrips");
		UI.GetPage("sc_missionsInDebrief").Show();
		Host.Frame(2);
		Print("strips", Strips());
		// The player takes each reward (continue under the cards) until the slots are refilled.
		GameObject continueButton = UI.Get("missionContinue").gameObject, shade = UI.Get("ShadeForCards").gameObject;
		List<string> cards = new List<string>();
		int popups = 0;
		for (int f = 0; f < 3000 && !(refreshed && continueButton.activeSelf && !shade.activeSelf); f++) {
			// The first candy's popup is closed.
			UIPage popup = UI.GetPage("pop_candyReceived");
			if (popup != null && popup.gameObject.activeSelf) {
				popups++;
				Host.TapOn(popup.transform.Find("bt_close").gameObject);
			}
			if (continueButton.activeSelf && shade.activeSelf && UIControl.canControl) {
				List<string> shown = new List<string>();
				foreach (Puppet card in shade.GetComponentsInChildren<Puppet>()) shown.Add(card.name.Replace("(Clone)", ""));
				List<string> done = SaveObject.Get<MissionSave>().finishedIds;
				cards.Add(done[done.Count - 1] + ": " + string.Join(" ", shown));
				Host.TapOn(continueButton);
			}
			Host.Frame();
		}
		Print("collected", string.Join(", ", SaveObject.Get<MissionSave>().finishedIds));
		Print("candies", progress.candyDustThisGame - dust + " dust, gauge filled " + gauges + " times, now " + progress.candiesTotal + " candies and " + progress.candyDust + " dust, first candy popups " + popups);
		Print("gauge", Gauge(UI.Get<CandyBar>("CandyBarInMissions")));
		Print("cards", string.Join("; ", cards));
		Print("refilled", Slots());
		Print("strips after", Strips());
		Print("icons after", Icons());
		Print("continue", continueButton.activeSelf ? "shown" : "hidden");
		Print("candy cloner card", GameObject.Find("candyClonerCard(Clone)") != null ? "offered" : "none");
		MissionSave saved = JsonUtility.FromJson<MissionSave>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "MissionSave.json")));
		List<string> savedActive = new List<string>();
		foreach (Mission2Data d in saved.activeMissions) savedActive.Add(d.id + "@" + d.slotIndex);
		Print("saved", "active " + string.Join(" ", savedActive) + ", finished " + string.Join(" ", saved.finishedIds) + ", picked " + saved.numMissionsPicked);

		// The player leaves: the run ends, an unfinished per-run mission starts again.
		GameMaster.EndSession();
		Host.Frame();
		Print("next run", Slots());
	}

	static string Slots() {
		List<string> all = new List<string>();
		for (int i = 0; i < 3; i++) {
			Mission2 m = MissionPicker2.GetSlot(i).mission;
			all.Add(i + " " + (m == null ? "empty" : m.id + " (" + m.state + " " + m.progress + "/" + m.goal + (m.failed ? " failed" : "") + ")"));
		}
		return string.Join(", ", all);
	}

	// Each icon: its picture, the part of it filled, the count left popped, accomplished.
	static string Icons() {
		List<string> all = new List<string>();
		for (int i = 0; i < 3; i++) {
			Transform icon = GameObject.Find("boot").transform.Find("ui/hud/icons/icon" + i);
			if (!icon.gameObject.activeSelf) {
				all.Add(i + " hidden");
				continue;
			}
			tk2dClippedSprite picture = icon.Find("picture").GetComponent<tk2dClippedSprite>();
			Transform left = icon.Find("left");
			all.Add(i + " " + picture.CurrentSprite.name + " " + picture.clipTopRight.y.ToString("0.##", CultureInfo.InvariantCulture)
				+ (left.gameObject.activeSelf ? " left " + left.GetComponent<tk2dTextMesh>().text : "")
				+ (icon.Find("done").gameObject.activeSelf ? " done" : ""));
		}
		return string.Join(", ", all);
	}

	// Each strip: its description, progress, candies and cards to win, accomplished.
	static string Strips() {
		List<string> all = new List<string>();
		for (int i = 0; i < 3; i++) {
			Transform content = UI.Get("sc_missionsInDebrief").transform.Find("strips/holder" + i + "/strip" + i + "/content");
			if (!content.gameObject.activeInHierarchy) {
				all.Add(i + " empty");
				continue;
			}
			all.Add(i + " " + content.Find("description").GetComponent<tk2dTextMesh>().text + " " + content.Find("progress").GetComponent<tk2dTextMesh>().text
				+ ", " + content.Find("rewardCandies/count").GetComponent<tk2dTextMesh>().text + " candies, " + content.Find("reward/tier").GetComponent<tk2dTextMesh>().text + " cards"
				+ (content.Find("done").gameObject.activeSelf ? ", done" : ""));
		}
		return string.Join("; ", all);
	}

	// The hud's three mission icons, the debrief's missions page (three strips, the continue button,
	// the candy gauge) and the shade the reward cards open on: built awake, then hidden.
	static void MissionsInterface() {
		GameObject hud = Inactive("boot/ui/hud");
		hud.AddComponent<UIPage>().group = "hud";
		Obj(hud, "missionBeginning");
		for (int i = 0; i < 3; i++) {
			GameObject icon = Obj(hud, "icons/icon" + i, typeof(MissionIcon));
			SetSlot(icon.GetComponent<MissionIcon>(), i);
			Obj(icon, "description", typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(I2.Loc.Localize));
			Obj(icon, "picture", typeof(tk2dClippedSprite), typeof(MissionIconWithProgress));
			Obj(icon, "picture/bg", typeof(tk2dSprite));
			Obj(icon, "left", typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(MissionPopLeft));
			Obj(icon, "flash", typeof(tk2dSprite), typeof(MissionDisplayFlash));
			Obj(icon, "fail", typeof(MissionFailIcon));
			Obj(icon, "done", typeof(MissionAccomplished));
		}
		hud.SetActive(true);
		// The icons wait for a run to show them.
		for (int i = 0; i < 3; i++) hud.transform.Find("icons/icon" + i).gameObject.SetActive(false);

		GameObject page = Inactive("boot/ui/sc_missionsInDebrief");
		page.AddComponent<UIPage>();
		page.AddComponent<MissionPageForDebrief>();
		for (int i = 0; i < 3; i++) {
			GameObject strip = Obj(page, "strips/holder" + i + "/strip" + i, typeof(MissionStrip2));
			page.transform.Find("strips/holder" + i).localPosition = new Vector3((i - 1) * 300, 0, 0);
			SetSlot(strip.GetComponent<MissionStrip2>(), i);
			Obj(strip, "bg", typeof(ColorUnifier));
			Obj(strip, "bg/bg1", typeof(MeshRenderer), typeof(tk2dSlicedSprite)).GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(260, 120, 0));
			Obj(strip, "content/description", typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(MissionDescription));
			Obj(strip, "content/highlight", typeof(ColorUnifier));
			Obj(strip, "content/highlight/glow", typeof(MeshRenderer), typeof(tk2dSprite));
			Obj(strip, "content/rewardCandies/card");
			Obj(strip, "content/rewardCandies/count", typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(MissionCandies));
			Obj(strip, "content/reward/card");
			Obj(strip, "content/reward/tier", typeof(tk2dTextMesh), typeof(MissionTier));
			Obj(strip, "content/progress", typeof(tk2dTextMesh), typeof(MissionProgress));
			Obj(strip, "content/picture", typeof(tk2dSprite), typeof(MissionDisplayPicture));
			Obj(strip, "content/bar", typeof(tk2dClippedSprite), typeof(MissionProgressPercentSprite));
			Obj(strip, "content/done", typeof(MissionAccomplished));
			Obj(strip, "content/fail", typeof(MissionFailIcon));
		}
		page.transform.Find("strips").gameObject.AddComponent<CenterMe>();
		Obj(page, "missionContinue", typeof(UIButton)).GetComponent<UIButton>().function = "Continue";
		Obj(page, "descriptionForNoMission", typeof(UIItem), typeof(tk2dTextMesh), typeof(I2.Loc.Localize));
		Obj(page, "descriptionForNoMission2", typeof(UIItem), typeof(tk2dTextMesh), typeof(I2.Loc.Localize));
		Obj(page, "candyIconInMissions", typeof(UIItem)).transform.localPosition = new Vector3(0, 300, 0);
		CandyBarObject(page, "CandyBarInMissions");
		Host.Prefab("Pages/pop_candyReceived", () => Popup(null, "pop_candyReceived"));
		page.SetActive(true);
		page.GetComponent<UIPage>().Hide(true, false);

		GameObject shade = Inactive("boot/ui/ShadeForCards");
		shade.AddComponent<UIPage>();
		shade.SetActive(true);
		shade.GetComponent<UIPage>().Hide(true, false);

		Host.Prefab("MainCharEffects/currencyCandyDust", () => {
			GameObject candy = new GameObject("currencyCandyDust");
			candy.AddComponent<tk2dSprite>();
			candy.AddComponent<CurrencyCandy>();
			return candy;
		});
	}

	static GameObject Inactive(string path) {
		GameObject go = Obj(null, path);
		go.SetActive(false);
		return go;
	}

	// The slot a strip or an icon shows (its inspector value).
	static void SetSlot(MonoBehaviour display, int slot) {
		display.GetType().GetField("slot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(display, slot);
	}
}
