using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class UI {
	public static Caller caller;
	public static Camera camera;
	public static Component Get(string name) { return default(Component); }
	public static T Get<T>(string name, bool unknownFlag = false) { return default(T); }
	public static UIPage GetPage(string name, bool unknownFlag = false) { return default(UIPage); }
	public static UIButton GetButton(string name) { return default(UIButton); }
	public static void HideGroup(string group, bool instant, bool pushHistory) { }
	public static void PreloadPage(string name) { }
	public static void PointTo(string name, GameObject pointer) { }
	public static string spacify(long number) { return default(string); }
	public static string Timify(int seconds) { return default(string); }
}
