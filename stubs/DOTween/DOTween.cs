using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace DG.Tweening {
public delegate void TweenCallback();
public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InQuart, OutQuart, InQuint, OutQuint, InOutCirc, OutElastic, InBack, OutBack }
public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
public abstract class Tween {

}
public abstract class Tweener : DG.Tweening.Tween {

}
public static class DOTween {
	public static void ManualUpdate(float deltaTime, float unscaledDeltaTime) { }
	public static int KillAll(bool complete = false) { return 0; }
	public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return default(Tweener); }
	public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) { return default(Tweener); }
	public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) { return default(Tweener); }
	public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return default(Tweener); }
}
public static class TweenSettingsExtensions {
	public static T SetEase<T>(this T t, Ease ease) where T : Tween { return default(T); }
	public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { return default(T); }
	public static T SetDelay<T>(this T t, float delay) where T : Tween { return default(T); }
	public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { return default(T); }
	public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { return default(T); }
}
public static class TweenExtensions {
	public static void Kill(this Tween t, bool complete = false) { }
	public static void Complete(this Tween t) { }
}
public static class ShortcutExtensions {
	public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return default(Tweener); }
	public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return default(Tweener); }
	public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return default(Tweener); }
	public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return default(Tweener); }
	public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return default(Tweener); }
	public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return default(Tweener); }
	public static Tweener DOScale(this Transform target, float endValue, float duration) { return default(Tweener); }
}
}
namespace DG.Tweening.Core {
public delegate T DOGetter<T>();
public delegate void DOSetter<T>(T pNewValue);
}
