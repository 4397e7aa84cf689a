/*
 * Runs timed work for one GameObject: waits counted down in Update or FixedUpdate ticks, tweens
 * and per-frame updates keyed by id, listens on PuppetMaster.gameCaller and left-mouse controls,
 * all cleared by CancelEverything. instantiate reuses a pooled object or loads the prefab and tags
 * its Puppet with the path, and Pool returns it to that path's free list. PuppetMaster.CanTick
 * gates each tick, so while paused only the Paused puppet runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// What an object runs over frames: waits, named tweens, named per-frame updates, listens on the game
/// caller and tap controls, all cancelled together; and the pool its object returns to.
/// </summary>
public class Puppet : MonoBehaviour {
	class Control { public InputPhase phase; public Action action; public string id; }
	class Update2 { public Action action; public string id; public UpdatePhase phase; }

	/// <summary>
	/// Free objects per Resources path: Pool adds to the list and instantiate takes from its end.
	/// </summary>
	static Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
	/// <summary>
	/// Each puppet instantiate created, so DropPool can cancel their work even while they are still
	/// in play.
	/// </summary>
	static List<Puppet> spawned = new List<Puppet>();

	List<Delay> waits = new List<Delay>();
	List<Update2> updates = new List<Update2>();
	List<Control> controls = new List<Control>();
	Dictionary<string, Tween[]> tweens = new Dictionary<string, Tween[]>();
	List<KeyValuePair<string, Action>> listens = new List<KeyValuePair<string, Action>>();
	[NonSerialized] string poolPath;

	// A pooled copy of the prefab at path, or a new one; either way active, placed, and sent OnInstantiate.
	public static GameObject instantiate(string path, Vector3 position = default(Vector3), Transform parent = null) {
		GameObject go = null;
		List<GameObject> free;
		if (pool.TryGetValue(path, out free)) {
			// A destroyed object compares equal to null, so it is dropped until a live one is
			// found or the list is empty.
			while (go == null && free.Count > 0) {
				go = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}
		if (go == null) {
			go = (GameObject)Instantiate(Resources.Load(path));
			Puppet p = go.GetComponent<Puppet>();
			if (p == null) p = go.AddComponent<Puppet>();
			// The path ties the object to its free list when it is pooled.
			p.poolPath = path;
			spawned.Add(p);
		}
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		go.SetActive(true);
		go.SendMessage("OnInstantiate");
		return go;
	}

	// Back to the pool: OnPool, everything cancelled, the object deactivated until it is taken again.
	public void Pool() {
		SendMessage("OnPool");
		CancelEverything();
		gameObject.SetActive(false);
		// A puppet not made by instantiate has no path, so it is only cancelled and deactivated.
		if (poolPath == null) return;
		List<GameObject> free;
		if (!pool.TryGetValue(poolPath, out free)) {
			free = new List<GameObject>();
			pool[poolPath] = free;
		}
		// Pooling an object twice must not list it twice, or two instantiate calls would hand out
		// the same object.
		if (!free.Contains(gameObject)) free.Add(gameObject);
	}

	internal static void DropPool() {
		foreach (List<GameObject> free in pool.Values)
			foreach (GameObject go in free) if (go != null) Destroy(go);
		pool.Clear();
		foreach (Puppet p in spawned) if (p != null) p.CancelEverything();
		spawned.Clear();
	}

	public void WaitToDo(Action action, int frames, string id = null, UpdatePhase phase = UpdatePhase.Update, int unknownInt = 0) {
		waits.Add(new Delay { action = action, time = frames, id = id, phase = phase, owner = this });
	}
	public void CancelWaitToDo(string id) { waits.RemoveAll(d => d.id == id); }
	public Delay GetWaitToDo(string id) { return waits.Find(d => d.id == id); }
	internal void Remove(Delay d) { waits.Remove(d); }

	public void Tween(string id, params Tween[] tweens) {
		CancelTween(id);
		// A null id is stored under the empty key, so CancelTween(null) finds it.
		this.tweens[id ?? ""] = tweens;
	}
	public void CancelTween(string id) {
		Tween[] old;
		if (!tweens.TryGetValue(id ?? "", out old)) return;
		tweens.Remove(id ?? "");
		foreach (Tween t in old) if (t != null) t.Kill();
	}

	// A null action clears the update of that id.
	public void SetUpdate(Action update, string id = null, UpdatePhase phase = UpdatePhase.Update, int unknownInt = 0) {
		int i = updates.FindIndex(u => u.id == id);
		if (update == null) {
			if (i >= 0) updates.RemoveAt(i);
			return;
		}
		Update2 entry = new Update2 { action = update, id = id, phase = phase };
		// There is one update per id: a second SetUpdate with that id replaces the first and keeps
		// its place in the order.
		if (i >= 0) updates[i] = entry;
		else updates.Add(entry);
	}
	public void CancelUpdate(string id) { SetUpdate(null, id); }

	public void Listen(string id, Action action) {
		PuppetMaster.gameCaller.Listen(id, action);
		listens.Add(new KeyValuePair<string, Action>(id, action));
	}
	public void CancelListen(string id, Action action) {
		PuppetMaster.gameCaller.CancelListen(id, action);
		listens.Remove(new KeyValuePair<string, Action>(id, action));
	}

	public void RegisterControl(InputPhase phase, ControllerButton button, Action action, string id, int unknownInt1, int unknownInt2) {
		UnRegisterControl(id);
		controls.Add(new Control { phase = phase, action = action, id = id });
	}
	public void UnRegisterControl(string id) { controls.RemoveAll(c => c.id == id); }

	public void CancelEverything() {
		waits.Clear();
		updates.Clear();
		controls.Clear();
		// The keys are copied because CancelTween removes entries while they are being walked.
		foreach (string id in new List<string>(tweens.Keys)) CancelTween(id);
		foreach (KeyValuePair<string, Action> l in listens) PuppetMaster.gameCaller.CancelListen(l.Key, l.Value);
		listens.Clear();
	}

	// A wait made during this frame's controls starts counting at the next frame.
	void Update() {
		if (!PuppetMaster.CanTick(this)) return;
		Delay[] current = waits.ToArray();
		foreach (Control c in controls.ToArray()) {
			bool pressed = c.phase == InputPhase.Down ? Input.GetMouseButtonDown(0) : Input.GetMouseButtonUp(0);
			// A control removed by an action run earlier in this loop is skipped.
			if (pressed && controls.Contains(c)) c.action();
		}
		Tick(UpdatePhase.Update, current);
	}

	void FixedUpdate() {
		if (PuppetMaster.CanTick(this)) Tick(UpdatePhase.FixedUpdate, waits.ToArray());
	}

	void Tick(UpdatePhase phase, Delay[] current) {
		foreach (Delay d in current) {
			// Waits of the other phase are skipped, and so is a wait cancelled by an action run
			// earlier in this tick.
			if (d.phase != phase || !waits.Contains(d)) continue;
			d.time -= 1;
			// A wait of 0 or 1 frames runs on the first tick of its phase, and one of 3 frames on
			// the third. It is removed before its action runs.
			if (d.time <= 0) {
				waits.Remove(d);
				d.action();
			}
		}
		foreach (Update2 u in updates.ToArray()) {
			if (u.phase == phase && updates.Contains(u)) u.action();
		}
	}

	/// <summary>
	/// Without this, listens on the shared gameCaller would stay registered after the object is
	/// gone.
	/// </summary>
	void OnDestroy() { CancelEverything(); }
}
