using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class CakePartManager {
	public static CakePartManager currentManager;
	public bool touchChar;
	public void VerifyDistanceSections(Vector3 position, float distance, int unknownInt) { }
}
