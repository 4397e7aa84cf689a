using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame timers that belong to no object: one static Puppet per GameState, on the PuppetMaster object.
/// A wait given GameState.None goes to the puppet of the current state.
/// </summary>
public static class PuppetMaster {
	public static Caller gameCaller = new Caller();
	public static GameState gameState;
	static Dictionary<GameState, Puppet> statics = new Dictionary<GameState, Puppet>();
	static GameObject holder;

	public static void WaitToDo(Action action, int frames = 0, string id = null, GameState state = GameState.None, int unknownInt = 0, UpdatePhase phase = UpdatePhase.Update) {
		GetStaticPuppet(state == GameState.None ? gameState : state).WaitToDo(action, frames, id, phase);
	}

	// With GameState.None the waits of that id are cancelled in every state's puppet.
	public static void CancelWaitToDo(string id, GameState state = GameState.None) {
		if (state != GameState.None) {
			GetStaticPuppet(state).CancelWaitToDo(id);
			return;
		}
		foreach (Puppet p in new List<Puppet>(statics.Values)) {
			if (p != null) p.CancelWaitToDo(id);
		}
	}

	public static Puppet GetStaticPuppet(GameState state) {
		if (holder == null) {
			holder = new GameObject("PuppetMaster");
			UnityEngine.Object.DontDestroyOnLoad(holder);
			statics.Clear();
		}
		Puppet p;
		if (!statics.TryGetValue(state, out p) || p == null) {
			p = holder.AddComponent<Puppet>();
			statics[state] = p;
		}
		return p;
	}

	// While the game is paused only the Paused puppet ticks.
	internal static bool CanTick(Puppet p) {
		if (gameState != GameState.Paused) return true;
		Puppet paused;
		return statics.TryGetValue(GameState.Paused, out paused) && paused == p;
	}

	// The run is over: pooled gameplay objects and the timers of every spawned one are dropped.
	public static void CycleGameplay() {
		Puppet.DropPool();
	}
}
