using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public static class DOTweenExtensions {
	public static Tweener DOSpriteColor(this tk2dBaseSprite target, Color endValue, float duration) { return default(Tweener); }
	public static Tweener DOSpriteColor(this tk2dTextMesh target, Color endValue, float duration) { return default(Tweener); }
	public static Tweener DOSpriteScale(this tk2dBaseSprite target, Vector3 endValue, float duration) { return default(Tweener); }
	public static Tweener DOClipRight(this tk2dClippedSprite target, float endValue, float duration) { return default(Tweener); }
	public static Tweener DOColor(this ColorUnifier target, Color endValue, float duration) { return default(Tweener); }
}
