using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class GummyStats {
	public static float flappyHorizontal;
	public static float manboyConstantBoost;
	public static float manboyHorizontal;
	public static float manboyVertical;
}
