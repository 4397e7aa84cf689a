using System;
using System.Collections.Generic;
using UnityEngine;

// The cookinator gummy, which the project lacks: the hero touching it goes into the cookinator.
public class CookinatorGummy : BasicSimpleEntity {
	void TouchedByChar() {
		MainChar.instance.SwitchState(new MainCharStateKirby());
		pup.Pool();
	}
}

// Counts the copies the pool hands out, by prefab (put on a prefab to count its spawns).
public class SpawnCount : MonoBehaviour {
	public static Dictionary<string, int> spawns = new Dictionary<string, int>();
	public static int Of(string prefab) { int n; return spawns.TryGetValue(prefab + "(Clone)", out n) ? n : 0; }
	void OnInstantiate() {
		int n;
		spawns.TryGetValue(name, out n);
		spawns[name] = n + 1;
	}
}

// The hero and the cookinator minigame.
public static partial class Program {
	// The level as its scene holds it: the level's helper, the camera rig, the hero standing on the
	// ground (his hit zone, renderer, animator, his mouth where the tomato splash shows, his rocket) and
	// the cookinator's tutorial page. It wakes at once.
	public static MainChar HeroLevel(float speed) {
		GameObject level = new GameObject("level");
		level.SetActive(false);
		GameHelper helper = level.AddComponent<GameHelper>();
		helper.generalSpeed = speed;
		GameObject rig = Obj(level, "cameraman", typeof(Camera), typeof(Cameraman));
		rig.GetComponent<Camera>().orthographicSize = 540f;
		rig.GetComponent<Cameraman>().lowerLimit = -100f;
		helper.camera = rig.GetComponent<Camera>();
		GameObject hero = Obj(level, "hero", typeof(Puppet), typeof(FakeCollider), typeof(MeshRenderer), typeof(tk2dSpriteAnimator), typeof(MainChar));
		hero.GetComponent<FakeCollider>().radius = 60f;
		MainChar mc = hero.GetComponent<MainChar>();
		mc.defaultCamPos = new Vector2(500f, 100f);
		hero.transform.position = new Vector3(0f, mc.groundLevel + mc.groundHeightMod, 0f);
		mc.tomatoSplash = Obj(hero, "tomatoSplash");
		mc.tomatoSplash.transform.localPosition = new Vector3(80f, 20f, 0f);
		mc.tomatoSplash.SetActive(false);
		mc.bullRocket = Obj(hero, "bullRocket");
		mc.bullRocket.SetActive(false);
		Obj(level, "pop_tutoCookinator", typeof(UIPage)).SetActive(false);
		level.SetActive(true);
		return mc;
	}

	static GameObject Prefab(string path, params Type[] components) {
		return Host.Prefab(path, () => {
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			foreach (Type t in components) AddComponent(go, t);
			return go;
		});
	}

	// What the cookinator spawns (the fork and the end particles stay blank placeholders).
	public static void CookinatorPrefabs() {
		Prefab("enemies/CookinatorGummy", typeof(CookinatorGummy), typeof(FakeCollider)).GetComponent<FakeCollider>().radius = 60f;
		GameObject thrower = Prefab("enemies/KirbyThrower", typeof(tk2dSprite), typeof(FakeCollider), typeof(KirbyThrower));
		Obj(thrower, "visual", typeof(tk2dSpriteAnimator), typeof(MeshRenderer));
		Obj(thrower, "riding", typeof(MeshRenderer));
		Prefab("enemies/KirbyBomb", typeof(tk2dSprite), typeof(KirbyToCatch), typeof(SpawnCount));
		foreach (string splurt in new[] { "EnemyExplosionByCottonSplurt", "TomatoSplurt", "SplurtOnChar" }) Prefab("MainCharEffects/" + splurt, typeof(ParticleSystem));
		foreach (string size in new[] { "Small", "Mid", "Big" }) Prefab("MainCharEffects/Explosion" + size, typeof(Explosion));
		Obj(Prefab("MainCharEffects/TomatoCounter", typeof(TomatoCounter), typeof(SpawnCount)), "count", typeof(tk2dTextMesh));
		Prefab("MainCharEffects/BoucanePuff", typeof(tk2dSprite), typeof(BoucanePuff));
		SpawnCount.spawns.Clear();
	}

	// The gummy comes along 600 ahead of the hero; frames run until he has touched it.
	public static int EnterCookinator() {
		Puppet.instantiate("enemies/CookinatorGummy", MainChar.instance.transform.position + new Vector3(600f, 0f, 0f));
		int f = 0;
		while (!(MainChar.instance.currentState is MainCharStateKirby) && f < 100) { Host.Frame(); f++; }
		return f;
	}

	// The player's eye: a tomato within 60 of the hero's mouth that he hasn't tapped for (a tomato
	// pooled or thrown again is forgotten).
	public static KirbyToCatch TomatoInReach(List<KirbyToCatch> tapped) {
		float mouth = MainChar.instance.tomatoSplash.transform.position.x;
		tapped.RemoveAll(t => !t.gameObject.activeSelf || t.transform.position.x > mouth + 200f);
		foreach (KirbyToCatch t in UnityEngine.Object.FindObjectsOfType<KirbyToCatch>())
			if (!tapped.Contains(t) && Mathf.Abs(t.transform.position.x - mouth) < 60f) return t;
		return null;
	}

	// The hero touches the cookinator gummy; the player taps at the given frames of the minigame
	// (taps=50,80), every period frames (period=), or else when a tomato reaches the mouth, for the
	// first `catch` of them, then lets one drop. emptyTap=N taps at frame N with nothing to catch.
	[Job("cookinator")]
	static void CookinatorJob(Options o) {
		BootScene();
		MainChar hero = HeroLevel(o.Float("speed", 20f));
		CookinatorPrefabs();
		int frames = o.Int("frames", 900), catches = o.Int("catch", 6), period = o.Int("period", 0), emptyTap = o.Int("emptyTap", -1);
		List<int> taps = new List<int>();
		foreach (string t in o.Str("taps", "").Split(',')) if (t != "") taps.Add(int.Parse(t));
		int caught = 0, missed = 0;
		GameMaster.caller.Listen("KirbyToCatchCaught", () => caught++);
		GameMaster.caller.Listen("MissedOneTomate", () => missed++);
		float speed = GameHelper.instance.generalSpeed;
		int entered = EnterCookinator(), f = entered, back = -1, pooled = -1, lockFrom = -1, lockStart = -1, locked = -1, taken = 0;
		Print("entered", hero.currentState.GetType().Name + " at frame " + entered);
		List<KirbyToCatch> tapped = new List<KirbyToCatch>();
		Puppet pup = hero.GetComponent<Puppet>();
		KirbyThrower thrower = null;
		TomatoCounter counter = null;
		for (; f < frames; f++) {
			int k = f - entered;
			if (hero.currentState is MainCharStateKirby) {
				bool tap = taps.Contains(k) || period > 0 && k % period == 0 || k == emptyTap;
				if (taps.Count == 0 && period == 0 && taken < catches && TomatoInReach(tapped) != null) {
					tapped.Add(TomatoInReach(tapped));
					taken++;
					tap = true;
				}
				if (tap) Host.Tap();
				if (k == emptyTap) lockFrom = f + 1;
			}
			Host.Frame();
			if (counter == null) counter = UnityEngine.Object.FindObjectOfType<TomatoCounter>();
			// The frames the empty tap's lock lasts, from the frame it is set to the frame it is lifted.
			if (lockFrom > 0 && locked < 0) {
				if (pup.GetWaitToDo("flapCooldown") != null) { if (lockStart < 0) lockStart = f; }
				else locked = lockStart < 0 ? 0 : f - lockStart;
			}
			if (back < 0 && hero.currentState is MainCharStateNormal) back = f + 1;
			if (thrower == null) thrower = UnityEngine.Object.FindObjectOfType<KirbyThrower>();
			else if (pooled < 0 && !thrower.gameObject.activeSelf) pooled = f + 1;
		}
		int thrown = SpawnCount.Of("KirbyBomb");
		Print("tomatoes thrown", thrown);
		Print("caught", caught);
		Print("missed", missed);
		Print("fell or still flying", thrown - caught - missed);
		Print("tutorial shown", UI.GetPage("pop_tutoCookinator").gameObject.activeSelf);
		Print("counter", counter == null ? "none" : "shows " + counter.GetComponentInChildren<tk2dTextMesh>(true).text + ", made " + SpawnCount.Of("TomatoCounter") + " time(s)");
		Print("speed gained", (GameHelper.instance.generalSpeed - speed) + " (" + speed + " to " + GameHelper.instance.generalSpeed + ")");
		Print("thrower", pooled < 0 ? "still there" : "left and pooled at frame " + pooled);
		Print("hero", hero.currentState.GetType().Name + (back < 0 ? "" : ", back on landing at frame " + back) + ", y " + hero.y + ", vY " + hero.vY);
		if (emptyTap >= 0) Print("empty tap", "at frame " + emptyTap + " of the minigame: clicks locked " + locked + " frames");
	}
}
