using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class UIBBPopup : MonoBehaviour {
	public void Show(string title, string cardTitle, string description, string icon, Action unknown1 = null, Action unknown2 = null) { }
}
