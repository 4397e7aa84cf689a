using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class AudioObject : MonoBehaviour {
	public float pitch { get; set; }
	public float volume { get; set; }
	public void FadeIn(float fadeInTime) { }
	public void FadeOut(float fadeOutLength) { }
	public void Stop() { }
}
public static class AudioController {
	public static AudioObject Play(string audioID) { return default(AudioObject); }
	public static AudioObject Play(string audioID, float volume) { return default(AudioObject); }
	public static AudioObject PlayMusic(string audioID) { return default(AudioObject); }
	public static void SetCategoryVolume(string name, float volume) { }
}
