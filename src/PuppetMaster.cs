using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class PuppetMaster {
	public static Caller gameCaller;
	public static GameState gameState;
	public static void WaitToDo(Action action, int frames = 0, string id = null, GameState state = GameState.None, int unknownInt = 0, UpdatePhase phase = UpdatePhase.Update) { }
	public static void CancelWaitToDo(string id, GameState state = GameState.None) { }
	public static Puppet GetStaticPuppet(GameState state) { return default(Puppet); }
	public static void CycleGameplay() { }
}
