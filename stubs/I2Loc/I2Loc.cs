using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace I2.Loc {
public static class LocalizationManager {
	public static string CurrentLanguage { get; set; }
	public static string GetTermTranslation(string Term) { return default(string); }
}
public class Localize : MonoBehaviour {
	public static bool nowNeedsDynamic;
	public bool SetTerm(string primary) { return default(bool); }
	public void OnLocalize(bool Force) { }
}
}
