using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class UIButton : UIItem {
	public bool available;
	public string function;
	public static void DisableAllBut(string name) { }
	public void SetInvoke(Action<UIItem> invoke) { }
	protected virtual void Awake2() { }
	protected virtual void OnDestroy() { }
	protected virtual void CleanSelect(bool instant) { }
}
