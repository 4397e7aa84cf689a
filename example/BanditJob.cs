using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The bandit gummy, which the project lacks: the hero landing on it goes into the bandit, and it hands
// the state the log's start (its rotation clip and spin).
public class BanditGummy : BasicSimpleEntity {
	public float vR = 3f;
	void TouchedByChar() {
		MainChar.instance.SwitchState(new MainCharStateManboy());
		((MainCharStateManboy)MainChar.instance.currentState).InstantiateLog(transform.Find("rotation"), vR);
		pup.Pool();
	}
}

// Counts the hero's touches of a prefab's copies, by prefab (the touch reaches only enabled colliders).
public class TouchCount : MonoBehaviour {
	public static Dictionary<string, int> touches = new Dictionary<string, int>();
	public static int Of(string prefab) { int n; return touches.TryGetValue(prefab + "(Clone)", out n) ? n : 0; }
	void TouchedByChar() {
		int n;
		touches.TryGetValue(name, out n);
		touches[name] = n + 1;
	}
}

// The bandit minigame.
public static partial class Program {
	// What the bandit spawns: the gummy, the log with its safe, the totem with its three anchors, the
	// keys, the two coins, the gummy's remains, the totem's cash bag and the blasts; and the tutorial page.
	public static void BanditPrefabs() {
		GameObject gummy = Prefab("enemies/BanditGummy", typeof(BanditGummy), typeof(FakeCollider));
		gummy.GetComponent<FakeCollider>().radius = 60f;
		Obj(gummy, "rotation");
		Obj(Prefab("enemies/ManboyLog", typeof(tk2dSpriteAnimator), typeof(MeshRenderer), typeof(ManboyLog)), "safe", typeof(MeshRenderer));
		GameObject totem = Prefab("enemies/ManboyTotemProgress", typeof(ManboyTotemProgress));
		for (int i = 1; i <= 3; i++) Obj(totem, "anchor" + i).transform.localPosition = new Vector3(50f * (i - 2), 60f, 0f);
		Prefab("enemies/ManboyTotem", typeof(tk2dSprite), typeof(FakeCollider), typeof(ManboySpilledItem), typeof(SpawnCount), typeof(TouchCount)).GetComponent<FakeCollider>().radius = 40f;
		foreach (string kind in new[] { "Minor", "Important" }) {
			GameObject coin = Prefab("enemies/Manboy" + kind + "Cash", typeof(FakeCollider), typeof(MeshRenderer), typeof(ManboyBonus), typeof(SpawnCount), typeof(TouchCount));
			coin.GetComponent<FakeCollider>().radius = kind == "Minor" ? 30f : 45f;
			coin.GetComponent<ManboyBonus>().colIdentity = "manboy" + kind;
		}
		Prefab("enemies/02_particles/BurglarPartGummy", typeof(EnemyVictim));
		Prefab("MainCharEffects/ManboyTotemLikeCashbag", typeof(FakeCollider), typeof(CashBag)).GetComponent<FakeCollider>().radius = 300f;
		foreach (string size in new[] { "Small", "Mid", "Big" }) Prefab("MainCharEffects/Explosion" + size, typeof(Explosion));
		Obj(GameObject.Find("level"), "pop_tutoBandit", typeof(UIPage)).SetActive(false);
		SpawnCount.spawns.Clear();
		TouchCount.touches.Clear();
	}

	// The gummy comes along 600 ahead of the hero; frames run until he has landed on it.
	public static int EnterBandit() {
		Puppet.instantiate("enemies/BanditGummy", MainChar.instance.transform.position + new Vector3(600f, 0f, 0f));
		int f = 0;
		while (!(MainChar.instance.currentState is MainCharStateManboy) && f < 100) { Host.Frame(); f++; }
		return f;
	}

	// The player's eye: a key not yet taken or a shown coin that a jump would meet above the hero, seen
	// from its motion since the last frame (a jump rises about 30 a frame).
	static Dictionary<BasicSimpleEntity, Vector2> seen = new Dictionary<BasicSimpleEntity, Vector2>();
	public static BasicSimpleEntity JumpTarget(MainChar hero) {
		List<BasicSimpleEntity> targets = new List<BasicSimpleEntity>();
		foreach (ManboySpilledItem k in Object.FindObjectsOfType<ManboySpilledItem>()) if (k.col.enabled) targets.Add(k);
		foreach (ManboyBonus c in Object.FindObjectsOfType<ManboyBonus>()) if (c.col.enabled) targets.Add(c);
		BasicSimpleEntity found = null;
		Dictionary<BasicSimpleEntity, Vector2> now = new Dictionary<BasicSimpleEntity, Vector2>();
		foreach (BasicSimpleEntity t in targets) {
			Vector2 pos = t.transform.position, last;
			now[t] = pos;
			if (found != null || !seen.TryGetValue(t, out last)) continue;
			Vector2 at = pos + (pos - last) * Mathf.Max(2f, (pos.y - hero.y) / 30f) - (Vector2)hero.transform.position;
			if (at.y > 70f && at.y < 640f && Mathf.Abs(at.x) < 40f) found = t;
		}
		seen = now;
		return found;
	}

	// The player holds the press until the hero reaches his target's height (or it is gone, or he falls).
	public static bool Reached(MainChar hero, BasicSimpleEntity target) {
		return hero.vY <= 0f || !target.col.enabled || hero.y > target.y - 30f;
	}

	// The hero lands on the bandit gummy and rides the log; the player jumps when a key or a coin is
	// about to pass over him (or presses at the given frames of the minigame, jumps=30,90, held `hold`
	// frames; with `fail` he lets the keys go). With airJump=N, the first jump from frame N gets a
	// second press in the air, held until he lands.
	[Job("bandit")]
	static void BanditJob(Options o) {
		BootScene();
		MainChar hero = HeroLevel(o.Float("speed", 20f));
		BanditPrefabs();
		int frames = o.Int("frames", 500), holdFor = o.Int("hold", 12), airJump = o.Int("airJump", -1);
		bool fail = o.Flag("fail");
		List<int> presses = new List<int>();
		foreach (string t in o.Str("jumps", "").Split(',')) if (t != "") presses.Add(int.Parse(t));
		int lost = 0, opened = -1, timeUp = -1, endAt = -1, jumps = 0, airPress = -1, airLanded = -1, airJumpAt = -1;
		GameMaster.caller.Listen("manboyFailure", () => lost++);
		float speed = GameHelper.instance.generalSpeed, golds = 0f, launch = 0f, lastVY = 0f;
		int entered = EnterBandit();
		Print("entered", hero.currentState.GetType().Name + " at frame " + entered);
		MainCharStateManboy bandit = (MainCharStateManboy)hero.currentState;
		int k = 0;
		GameMaster.caller.Listen("doorExplosion", () => opened = k);
		Puppet pup = hero.GetComponent<Puppet>();
		FieldInfo received = typeof(MainCharStateManboy).GetField("amountReceived", BindingFlags.Instance | BindingFlags.NonPublic);
		CashBag bag = null;
		float bagMoney = 0f;
		// The press is let go at frame releaseAt, or once the target is reached; -1: not pressed, -2: airJump's
		// press in the air to come, -3: that press held until the hero lands.
		BasicSimpleEntity target = null;
		int releaseAt = -1;
		for (; k < frames; k++) {
			bool riding = hero.currentState == bandit, onLog = riding && hero.vY == 0f && lastVY <= 0f;
			lastVY = hero.vY;
			BasicSimpleEntity seenTarget = JumpTarget(hero);
			if (target != null && Reached(hero, target) || k == releaseAt) {
				Host.Release();
				target = null;
				releaseAt = airPress >= 0 && airLanded < 0 ? -2 : -1;
			} else if (releaseAt == -2 && !onLog) {
				Host.Press();
				airPress = k;
				releaseAt = -3;
			} else if (releaseAt == -3 && onLog) {
				airLanded = k - 1;
				releaseAt = k + 3;
			} else if (target == null && releaseAt == -1 && onLog && !fail) {
				if (presses.Count > 0 && presses.Contains(k)) releaseAt = k + holdFor;
				else if (presses.Count == 0) target = seenTarget;
				if (target != null || releaseAt >= 0) {
					Host.Press();
					if (airJump >= 0 && k >= airJump && airPress < 0) airPress = k;
				}
			}
			Host.Frame();
			if (hero.vY == 35f && lastVY != 35f && k > 10) {
				jumps++;
				if ((releaseAt == -3 || airLanded >= 0) && airJumpAt < 0) airJumpAt = k;
			}
			if (riding) {
				golds = (float)received.GetValue(bandit);
				if (timeUp < 0 && pup.GetWaitToDo("finishTimeUp") == null) timeUp = k;
			} else if (endAt < 0) {
				endAt = k;
				launch = hero.vY;
			}
			if (bag == null && (bag = Object.FindObjectOfType<CashBag>()) != null) bagMoney = bag.money;
		}
		Print("tutorial shown", UI.GetPage("pop_tutoBandit").gameObject.activeSelf);
		Print("keys", "spilled " + SpawnCount.Of("ManboyTotem") + ", collected " + TouchCount.Of("ManboyTotem") + ", lost " + lost);
		Print("result", opened >= 0 ? "success: safe opened at frame " + opened : "failure: " + (timeUp < 0 ? "no time up" : "time up at frame " + timeUp) + ", log " + (ManboyLog.instance.vX < 0 ? "retreating" : "kept"));
		Print("coins spawned", SpawnCount.Of("ManboyMinorCash") + " minor, " + SpawnCount.Of("ManboyImportantCash") + " important");
		Print("coins collected", TouchCount.Of("ManboyMinorCash") + " minor, " + TouchCount.Of("ManboyImportantCash") + " important");
		Print("numDiamonds", ManboyBonus.numDiamonds);
		Print("golds received", golds);
		Print("totem cash bag", bag == null ? "none" : "money " + bagMoney + (bag.gameObject.activeSelf ? ", not popped yet" : ", popped: run's golds " + GameMaster.playerStats.killMoney));
		Print("jumps", jumps);
		Print("hero", hero.currentState.GetType().Name + (endAt < 0 ? ", still on the log" : ", left the log at frame " + endAt + " with vY " + launch) + ", speed " + speed + " to " + GameHelper.instance.generalSpeed);
		if (airJump >= 0) Print("air press", "at frame " + airPress + " in the air: " + (airJumpAt == airLanded + 1 ? "no jump in the air; landed at frame " + airLanded + ", the jump made at frame " + airJumpAt : "jump at frame " + airJumpAt + ", landed at " + airLanded));
	}
}
