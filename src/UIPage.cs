using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class UIPage : UIItem {
	public void Show(bool instant = false, bool pushHistory = true) { }
	public void Hide(bool instant = false, bool pushHistory = true) { }
}
