/*
 * Builds the first scene and the level scene, then drives a session through GameMaster and prints
 * what each step changed. The job notes the first frame the level is active and the first frame
 * with music. It then counts a per-frame timer across Pause and Resume, and finally restarts and
 * ends the run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game's start, then a session: BeginSession, Pause, Resume, Restart, EndSession.
public static partial class Program {
	// The first scene: the boot object (the game's hub), with the interface under it, and the menu pages
	// of each group.
	static void BootScene() {
		Obj(null, "boot", typeof(FPI));
		foreach (string group in new[] { "main", "mainBG", "comicStrips" }) {
			GameObject page = Obj(null, "boot/ui/" + group);
			// The page is inactive while its group is set, so UIPage wakes already knowing its
			// group.
			page.SetActive(false);
			page.AddComponent<UIPage>().group = group;
			page.SetActive(true);
		}
	}

	// The level scene holds the level's helper and its camera.
	static void LevelScene(string level) {
		Host.Scene(level, () => {
			GameObject helper = Obj(null, "level");
			// The helper is built inactive so its camera is assigned before GameHelper wakes.
			helper.SetActive(false);
			helper.AddComponent<GameHelper>().camera = Obj(helper, "camera", typeof(Camera)).GetComponent<Camera>();
			helper.SetActive(true);
		});
	}

	[Job("session")]
	static void SessionJob(Options o) {
		string level = o.Str("level", "Level1");
		BootScene();
		LevelScene(level);
		GameMaster.sessionStats.currentLevel = level;
		Print("groups shown", string.Join(",", ShownGroups()));
		GameMaster.BeginSession();
		// A value of -1 means the event never happened within the eight frames, and it prints as
		// "at frame -1".
		int loadedAt = -1, musicAt = -1;
		for (int f = 1; f <= 8; f++) {
			Host.Frame();
			// Only the first matching frame is kept, because the check is skipped once loadedAt is
			// set.
			if (loadedAt < 0 && SceneManager.GetActiveScene().name == level) loadedAt = f;
			if (musicAt < 0 && AudioController.currentMusic != null) musicAt = f;
		}
		Print("groups hidden", string.Join(",", HiddenGroups()));
		Print("unused assets unloaded", Host.UnloadCount);
		Print("scene loaded", SceneManager.GetActiveScene().name + " at frame " + loadedAt);
		Print("music", AudioController.currentMusic + " at frame " + musicAt + ", BGM volume " + AudioController.categoryVolumes["BGM"]);
		Print("run started", GameHelper.instance != null && GameMaster.allPlaysPuppet != null && GameMaster.playerStats != null);

		// A gameplay timer counts frames on the run's puppet.
		int ticks = 0;
		GameMaster.allPlaysPuppet.SetUpdate(() => ticks++, "ticks");
		Host.Frame(10);
		Print("timer before pause", ticks);
		GameMaster.Pause();
		// With pauseTwice, the single Resume below shows whether one Resume undoes two Pause
		// calls.
		if (o.Flag("pauseTwice")) GameMaster.Pause();
		Host.Frame(10);
		Print("timer while paused", ticks + " (state " + PuppetMaster.gameState + ")");
		GameMaster.Resume();
		Host.Frame(10);
		Print("timer after resume", ticks + " (state " + PuppetMaster.gameState + ", paused " + GameMaster.paused + ")");

		GameMaster.Restart();
		Host.Frame();
		Print("after restart", SceneManager.GetActiveScene().name + ", run puppet " + (GameMaster.allPlaysPuppet == null ? "reset" : "set"));
		Host.Frame(4);
		Print("level again", SceneManager.GetActiveScene().name + ", run puppet " + (GameMaster.allPlaysPuppet == null ? "reset" : "set"));
		GameMaster.EndSession();
		Host.Frame();
		Print("after end", SceneManager.GetActiveScene().name + ", run puppet " + (GameMaster.allPlaysPuppet == null ? "reset" : "set"));
	}

	static List<string> ShownGroups() {
		List<string> groups = new List<string>();
		// FindObjectsOfType returns only active objects, so this lists the groups still shown.
		foreach (UIPage page in Object.FindObjectsOfType<UIPage>()) groups.Add(page.group);
		return groups;
	}

	static List<string> HiddenGroups() {
		List<string> groups = new List<string>();
		// The true argument includes inactive pages, and activeSelf then keeps only the hidden
		// ones.
		foreach (UIPage page in GameObject.Find("boot").transform.Find("ui").gameObject.GetComponentsInChildren<UIPage>(true))
			if (!page.gameObject.activeSelf) groups.Add(page.group);
		return groups;
	}
}
