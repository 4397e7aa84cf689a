using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class Master {
	public static Caller caller;
	public static bool isSale;
	public static bool isHolidayEvent;
	public static bool isContentUpdate;
}
