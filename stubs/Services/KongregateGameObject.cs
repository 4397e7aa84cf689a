using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class KongregateGameObject : MonoBehaviour {
	public static KongregateGameObject instance;
	public static bool IAPInitialized;
	public Dictionary<string, string> prices;
	public bool hasMobileGameInventory;
	public void ShowAd(string placement) { }
	public void SetStoreAnalytics(string a, string b) { }
	public void BuySomething(string productId) { }
}
