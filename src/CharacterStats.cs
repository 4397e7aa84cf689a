using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class CharacterStats {
	public static float currentTokenMultiplier;
	public static float maxOverclock(int level) { return default(float); }
	public static float cashMultiplier(int level) { return default(float); }
	public static long startingMoney(int level) { return default(long); }
	public static float maxTokenMult(int level) { return default(float); }
}
