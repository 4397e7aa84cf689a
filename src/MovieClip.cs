using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class MovieClip : MonoBehaviour {
	public GAFBaseClip clip;
	public void Listen(string id, Action action) { }
	public void Stop() { }
	public void Play() { }
	public void gotoAndPlay(string label) { }
}
