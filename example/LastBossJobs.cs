using System.Collections.Generic;
using GAFInternal.Core;
using UnityEngine;

// The last boss and the stopwatch, the bomb in a cake's door, the bomb cash bag.
public static partial class Program {
	static readonly string[] bossParts = { "10_38", "11_39", "12_40", "13_41", "17_45", "18_46", "19_47", "20_48" };

	static MovieClip.Mark Mark(string name, int frame) {
		MovieClip.Mark m = new MovieClip.Mark();
		m.name = name;
		m.frame = frame;
		return m;
	}

	// The boss as its art holds it: the hero's hold ("charPos") and its animation ("mc": the hero's four
	// looks, twice, and its timeline: it idles, kicks back and asks for the hero's stop, explodes and lets
	// him go). The stopwatch is the same script with the hold only. The interface's "bossHealth" page holds
	// the lifebars and the boss's name; the big explosion is counted.
	public static void LastBossPrefabs() {
		foreach (string path in new[] { "enemies/LastBoss", "enemies/StopWatch" }) {
			LastBoss boss = Prefab(path, typeof(LastBoss)).GetComponent<LastBoss>();
			boss.charPosTransform = Obj(boss.gameObject, "charPos").transform;
			boss.charPosTransform.localPosition = new Vector3(-150f, 0f, 0f);
			boss.isStopwatch = path.EndsWith("StopWatch");
			if (boss.isStopwatch) continue;
			MovieClip mc = Obj(boss.gameObject, "mc", typeof(GAFBaseClip), typeof(MovieClip)).GetComponent<MovieClip>();
			mc.clip = mc.GetComponent<GAFBaseClip>();
			mc.frames = 150;
			mc.labels = new[] { Mark("idle", 0), Mark("kickback", 30), Mark("explode", 90) };
			mc.events = new[] { Mark("askForStop", 50), Mark("explodeForReal", 140) };
			foreach (string part in bossParts) Obj(mc.gameObject, part).transform.localPosition = new Vector3(-100f, 200f, 0f);
		}
		Prefab("MainCharEffects/ExplosionBig", typeof(Explosion), typeof(SpawnCount));
		GameObject page = Obj(null, "boot/ui/bossHealth", typeof(UIPage));
		foreach (string bar in new[] { "bossLifebar", "myLifebar" }) Obj(page, bar, typeof(UIItem), typeof(tk2dClippedSprite));
		Obj(page, "bossName", typeof(UIItem), typeof(tk2dTextMesh), typeof(I2.Loc.Localize));
		page.SetActive(false);
		I2.Loc.LocalizationManager.terms["op last boss title"] = "The Last Boss";
	}

	// The level of HeroLevel with its container, which scrolls past the hero.
	public static MainChar ScrollingLevel(float speed) {
		MainChar hero = HeroLevel(speed);
		GameHelper.instance.levelContainer = Obj(GameHelper.instance.gameObject, "container").transform;
		return hero;
	}

	static string Bar(string name) { return UI.Get<tk2dClippedSprite>(name).clipTopRight.x.ToString("0.##"); }
	static string At(Vector3 p) { return "(" + p.x.ToString("0.#") + ", " + p.y.ToString("0.#") + ")"; }

	// The last boss (or with `stopwatch` the stopwatch) comes along `distance` ahead of the hero running at
	// `speed`. The saved health is `health` (above 1000: clamped); the hero has the look `kind`
	// (burrito, beast, pollo, pineapple) and, with `chili`, the chili that saves him.
	[Job("lastboss")]
	static void LastBossJob(Options o) {
		DebriefScene("");
		LastBossPrefabs();
		Progress p = SaveObject.Get<Progress>();
		p.lastBossHealth = o.Float("health", 1000f);
		float saved = p.lastBossHealth;
		MainChar hero = ScrollingLevel(o.Float("speed", 30f));
		GameHelper helper = GameHelper.instance;
		float speed = helper.generalSpeed, heroY = hero.y;
		string kind = o.Str("kind", "burrito");
		hero.isBeast = kind == "beast";
		hero.isPollo = kind == "pollo";
		hero.isPineapple = kind == "pineapple";
		hero.savedByChili2 = o.Flag("chili");
		bool watch = o.Flag("stopwatch");
		LastBoss boss = Puppet.instantiate(watch ? "enemies/StopWatch" : "enemies/LastBoss", hero.transform.position + new Vector3(o.Float("distance", 2500f), 0f, 0f), helper.levelContainer).GetComponent<LastBoss>();
		float start = p.lastBossHealth;
		int f = 0, centred = -1, reached = -1, over = -1;
		Dictionary<string, int> heard = new Dictionary<string, int>();
		if (!watch) {
			Print("saved health", saved + (p.lastBossHealth < saved ? " clamped to " + p.lastBossHealth : "") + ", bar " + Bar("bossLifebar") + ", name \"" + UI.Get<tk2dTextMesh>("bossName").text + "\"");
			foreach (string id in new[] { "askForStop", "explodeForReal" }) boss.mc.Listen(id, () => heard[id] = f);
		}
		for (f = 1; f <= o.Int("frames", 400) && over < 0; f++) {
			Host.Frame();
			if (centred < 0 && Cameraman.inst.offset.x < hero.defaultCamPos.x) {
				centred = f;
				Print("camera centres on the hero", "at frame " + f + ", the boss " + (boss.x - hero.x) + " ahead");
			}
			if (reached < 0 && helper.generalSpeed == 0f) {
				reached = f;
				Print(watch ? "stopwatch reaches the hero" : "boss reaches the hero", "at frame " + f + ": speed " + speed + " to 0, hero " + (hero.GetComponent<Renderer>().enabled ? "shown" : "hidden") + ", held at " + At(hero.transform.position) + (watch ? ", stopwatch at y " + boss.transform.position.y + " (hero was at y " + heroY + ")" : ""));
				if (watch) continue;
				Print("health", start + " to " + p.lastBossHealth + " (-" + (start - p.lastBossHealth) + ")");
				List<string> parts = new List<string>();
				foreach (string part in bossParts) if (boss.mc.transform.Find(part).gameObject.activeSelf) parts.Add(part);
				Print("hero in the boss's clip", string.Join(", ", parts));
			}
			if (heard.ContainsKey("explodeForReal") && f == heard["explodeForReal"] + 2)
				Print("hero sent on", "at frame " + f + ": " + (hero.GetComponent<Renderer>().enabled ? "shown" : "hidden") + " at " + At(hero.transform.position) + ", thrown up vY " + hero.vY + ", onLastBoss " + hero.onLastBoss + ", boss pooled " + !boss.gameObject.activeSelf);
			if (PuppetMaster.gameState == GameState.Debrief) over = f;
		}
		if (!watch) {
			Print("bars", "boss " + Bar("bossLifebar") + ", hero " + Bar("myLifebar") + ", page " + (UI.GetPage("bossHealth").gameObject.activeSelf ? "shown" : "hidden"));
			Print("boss clip", "frame " + boss.mc.currentFrame + ", askForStop " + (heard.ContainsKey("askForStop") ? "at frame " + heard["askForStop"] : "not heard") + ", explodeForReal " + (heard.ContainsKey("explodeForReal") ? "at frame " + heard["explodeForReal"] : "not heard"));
			Print("sizzle", AudioController.played.Contains("BB3_SFX_Final_Boss_Cooking_loop"));
			Print("explosions", SpawnCount.Of("ExplosionBig"));
		}
		Print("camera", "offset " + At(Cameraman.inst.offset) + ", zoom " + Cameraman.inst.zoom.ToString("0.##"));
		Print("run over", over < 0 ? "not yet" : "at frame " + over + " (" + PuppetMaster.gameState + ")");
	}

	// The hero (speed, vY, maxSpd, in cotton candy with `cotton`), in touch with a cake, meets a bomb in its
	// door `distance` ahead; the cake's sections lie 600 and 200 before the door, 300 and 700 after it. With `twice`, the
	// door has two hit zones, both touched in one frame.
	[Job("bombdoor")]
	static void BombDoorJob(Options o) {
		BootScene();
		MainChar hero = ScrollingLevel(o.Float("speed", 30f));
		GameHelper helper = GameHelper.instance;
		hero.maxSpd = o.Float("maxSpd", 100f);
		hero.inCottonCandy = o.Flag("cotton");
		Prefab("MainCharEffects/ExplosionBig", typeof(Explosion), typeof(SpawnCount));
		Vector3 at = hero.transform.position + new Vector3(o.Float("distance", 300f), 0f, 0f);
		GameObject cake = Obj(helper.levelContainer.gameObject, "cake", typeof(CakePartManager));
		CakePartManager.currentManager.touchChar = true;
		foreach (float dx in new[] { -600f, -200f, 300f, 700f }) Obj(cake, "section" + dx).transform.position = at + new Vector3(dx, 0f, 0f);
		GameObject door = Obj(helper.levelContainer.gameObject, "door", typeof(FakeCollider), typeof(BombInDoor));
		door.transform.position = at;
		door.GetComponent<FakeCollider>().radius = 100f;
		if (o.Flag("twice")) door.AddComponent<FakeCollider>().radius = 100f;
		hero.vY = o.Float("vY", 10f);
		float speed = helper.generalSpeed, vY = 0f;
		int touched = -1;
		for (int f = 1; f <= 60 && touched < 0; f++) {
			vY = hero.vY;
			Host.Frame();
			if (door == null) touched = f;
		}
		Print("door", touched < 0 ? "not reached" : "touched and gone at frame " + touched);
		Print("explosions", SpawnCount.Of("ExplosionBig"));
		Print("hero vY", vY + " at the frame's start, " + hero.vY + " after");
		Print("speed", speed + " to " + helper.generalSpeed + " (half of maxSpd: " + hero.maxSpd * 0.5f + ")");
		List<string> broken = new List<string>();
		for (int i = 0; i < cake.transform.childCount; i++) if (!cake.transform.GetChild(i).gameObject.activeSelf) broken.Add(cake.transform.GetChild(i).name);
		Print("sections broken", broken.Count + " of " + cake.transform.childCount + " (" + string.Join(", ", broken) + ")");
		Print("cake touches the hero", "True before, " + CakePartManager.currentManager.touchChar + " after");
		bool immune = hero.immune;
		Host.Frame(30);
		Print("hero immune", immune + ", 30 frames later " + hero.immune);
	}

	// The bomb bag: it spins to a place on screen and lets its bomb go after timeDelay.
	public static void BombBagPrefab(float timeDelay) {
		GameObject bag = Prefab("MainCharEffects/BombLikeCashbag", typeof(tk2dSprite), typeof(FakeCollider), typeof(BombLikeCashbag));
		bag.GetComponent<FakeCollider>().radius = 60f;
		bag.GetComponent<BombLikeCashbag>().timeDelay = timeDelay;
		Obj(bag, "bomb", typeof(tk2dSprite));
		Prefab("MainCharEffects/ExplosionBig", typeof(Explosion), typeof(SpawnCount));
	}

	// A bomb bag (timeDelay) comes `distance` ahead of the hero; his touch pops it. With `otherBag`,
	// another bag is out further on, where the hero doesn't get.
	[Job("bombbag")]
	static void BombBagJob(Options o) {
		BootScene();
		MainChar hero = ScrollingLevel(o.Float("speed", 20f));
		GameHelper helper = GameHelper.instance;
		BombBagPrefab(o.Float("timeDelay", 0.2f));
		int f = 0, finishes = 0, finishAt = -1, popped = -1, released = -1, exploded = -1;
		GameMaster.caller.Listen("canFinish", () => { finishes++; if (finishAt < 0) finishAt = f; });
		GameObject bag = Puppet.instantiate("MainCharEffects/BombLikeCashbag", hero.transform.position + new Vector3(o.Float("distance", 200f), 0f, 0f), helper.levelContainer);
		if (o.Flag("otherBag")) Puppet.instantiate("MainCharEffects/BombLikeCashbag", hero.transform.position + new Vector3(5000f, 0f, 0f));
		Print("bag out", "canFinish " + helper.canFinish + ", a bag answers " + GameMaster.caller.Echo("aBagThere"));
		Transform bomb = bag.transform.Find("bomb"), cam = helper.camera.transform;
		float speed = helper.generalSpeed, vY = 0f, gap = 0f;
		List<string> path = new List<string>();
		for (f = 1; f <= o.Int("frames", 150); f++) {
			vY = hero.vY;
			Host.Frame();
			if (popped < 0 && bag.transform.parent == cam) {
				popped = f;
				Print("popped", "at frame " + f + ": the bag goes under the camera, hero doNotDie " + hero.doNotDie);
			}
			if (released < 0 && bomb.parent == cam) {
				released = f;
				Print("bomb released", "at frame " + f + ", the bag at " + At(bag.transform.localPosition) + " on screen, scale " + bag.transform.localScale.x.ToString("0.##"));
				gap = ((Vector2)(bomb.position - hero.transform.position)).magnitude;
			}
			if (released > 0 && exploded < 0) {
				float now = ((Vector2)(bomb.position - hero.transform.position)).magnitude;
				if (now < gap - 0.01f) path.Add(now.ToString("0"));
				gap = now;
			}
			if (exploded < 0 && SpawnCount.Of("ExplosionBig") > 0) {
				exploded = f;
				Print("bomb path", "gap to the hero " + string.Join(", ", path));
				Print("explodes", "at frame " + f + ", x gap " + (bomb.position.x - hero.x).ToString("0.#") + ", bag pooled " + !bag.activeSelf + ", hero doNotDie " + hero.doNotDie);
				Print("hero", "vY " + vY + " to " + hero.vY + ", speed " + speed + " to " + helper.generalSpeed);
			}
		}
		Print("explosions", SpawnCount.Of("ExplosionBig"));
		Print("finish", "canFinish " + helper.canFinish + (finishes > 0 ? ", \"canFinish\" called " + finishes + " times, first at frame " + finishAt : ", a bag still answers " + GameMaster.caller.Echo("aBagThere")));
	}
}
