using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class ShopStats {
	public static long DustNeeded(int level) { return default(long); }
	public static long PointsNeededTimeAttack(int level) { return default(long); }
}
