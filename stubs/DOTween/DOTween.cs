// Stands in for the DOTween tweening library (DG.Tweening), written from its callers in this project.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening {

public delegate void TweenCallback();

public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InQuart, OutQuart, InQuint, OutQuint, InOutCirc, OutElastic, InBack, OutBack }

public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

// A running tween: waits its delay, captures its start value, then eases towards its end
// each update until its duration has passed.
public abstract class Tween {
	internal float duration;
	internal float delay;
	internal double elapsed;
	internal Ease ease = Ease.OutQuad;
	internal float overshoot = 1.70158f;
	internal TweenCallback onComplete;
	internal TweenCallback onUpdate;
	internal UnityEngine.Object target;
	internal bool started;
	internal bool active = true;

	internal abstract void Begin();
	internal abstract void Apply(float t);
	internal abstract void Finish();

	// A shortcut's target that Unity considers destroyed (a null reference is "no target").
	internal bool TargetGone {
		get { return (object)target != null && target == null; }
	}

	internal void Step(float deltaTime) {
		if (TargetGone) {
			active = false;
			return;
		}
		elapsed += deltaTime;
		if (elapsed < delay) return;
		if (!started) {
			started = true;
			Begin();
		}
		double position = elapsed - delay;
		if (position >= duration - 0.00001) {
			End();
			return;
		}
		Apply(Eases.Evaluate(ease, (float)(position / duration), overshoot));
		if (onUpdate != null) onUpdate();
	}

	// Jumps to the end value and fires the callbacks (Complete and Kill(true)).
	internal void CompleteNow() {
		if (!active) return;
		if (TargetGone) {
			active = false;
			return;
		}
		if (!started) {
			started = true;
			Begin();
		}
		End();
	}

	void End() {
		Finish();
		active = false;
		if (onUpdate != null) onUpdate();
		if (onComplete != null) onComplete();
	}
}

public abstract class Tweener : Tween {
}

// Tweens one value of type T through a getter and a setter.
sealed class ValueTweener<T> : Tweener {
	DOGetter<T> getter;
	DOSetter<T> setter;
	Func<T, T, float, T> lerp;
	T startValue;
	T endValue;
	bool relative;

	// lerp(start, end, t) gives the value at eased time t; a relative tween's end is
	// lerp(start, end, 1), otherwise it is endValue itself.
	internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target, bool relative) {
		this.getter = getter;
		this.setter = setter;
		this.endValue = endValue;
		this.duration = duration;
		this.lerp = lerp;
		this.target = target;
		this.relative = relative;
	}

	internal override void Begin() {
		startValue = getter();
	}

	internal override void Apply(float t) {
		setter(lerp(startValue, endValue, t));
	}

	internal override void Finish() {
		setter(relative ? lerp(startValue, endValue, 1f) : endValue);
	}
}

public static class DOTween {
	static List<Tween> tweens = new List<Tween>();

	internal static Tweener Add<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target, bool relative) {
		ValueTweener<T> t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, target, relative);
		tweens.Add(t);
		return t;
	}

	public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Float, null, false);
	}

	public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Int, null, false);
	}

	public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Long, null, false);
	}

	public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Vec2, null, false);
	}

	public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Vec3, null, false);
	}

	public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
		return Add(getter, setter, endValue, duration, Lerps.Col, null, false);
	}

	// Called by the engine once a frame. Tweens made during this call start at the next one.
	public static void ManualUpdate(float deltaTime, float unscaledDeltaTime) {
		// This stub ignores unscaledDeltaTime and moves every tween only when this method is
		// called, by the scaled deltaTime it is given. DOTween itself advances its default tweens
		// every frame without such a call.
		Tween[] now = tweens.ToArray();
		for (int i = 0; i < now.Length; i++) {
			if (now[i].active) now[i].Step(deltaTime);
		}
		tweens.RemoveAll(IsDead);
	}

	// Stops every tween (completing them first if asked) and returns how many there were.
	public static int KillAll(bool complete = false) {
		Tween[] all = tweens.ToArray();
		tweens.Clear();
		int n = 0;
		for (int i = 0; i < all.Length; i++) {
			if (!all[i].active) continue;
			n++;
			if (complete) all[i].CompleteNow();
			else all[i].active = false;
		}
		return n;
	}

	static bool IsDead(Tween t) {
		return !t.active;
	}
}

public static class TweenSettingsExtensions {
	public static T SetEase<T>(this T t, Ease ease) where T : Tween {
		if (t != null) {
			t.ease = ease;
			t.overshoot = 1.70158f;
		}
		return t;
	}

	public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween {
		if (t != null) {
			t.ease = ease;
			t.overshoot = overshoot;
		}
		return t;
	}

	// A delay of 0 or less is none.
	public static T SetDelay<T>(this T t, float delay) where T : Tween {
		if (t != null) t.delay = Mathf.Max(0, delay);
		return t;
	}

	public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
		if (t != null) t.onComplete = action;
		return t;
	}

	public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween {
		if (t != null) t.onUpdate = action;
		return t;
	}
}

public static class TweenExtensions {
	public static void Kill(this Tween t, bool complete = false) {
		if (t == null || !t.active) return;
		if (complete) t.CompleteNow();
		else t.active = false;
	}

	public static void Complete(this Tween t) {
		if (t != null) t.CompleteNow();
	}
}

public static class ShortcutExtensions {
	public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
		return DOTween.Add(() => target.position.x, delegate(float x) {
			Vector3 p = target.position;
			p.x = Snap(x, snapping);
			target.position = p;
		}, endValue, duration, Lerps.Float, target, false);
	}

	public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
		return DOTween.Add(() => target.position.y, delegate(float y) {
			Vector3 p = target.position;
			p.y = Snap(y, snapping);
			target.position = p;
		}, endValue, duration, Lerps.Float, target, false);
	}

	public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
		return DOTween.Add(() => target.localPosition, delegate(Vector3 v) {
			target.localPosition = new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));
		}, endValue, duration, Lerps.Vec3, target, false);
	}

	public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
		return DOTween.Add(() => target.localPosition.x, delegate(float x) {
			Vector3 p = target.localPosition;
			p.x = Snap(x, snapping);
			target.localPosition = p;
		}, endValue, duration, Lerps.Float, target, false);
	}

	public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
		return Rotate(target, false, endValue, duration, mode);
	}

	public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
		return Rotate(target, true, endValue, duration, mode);
	}

	public static Tweener DOScale(this Transform target, float endValue, float duration) {
		return DOTween.Add(() => target.localScale, delegate(Vector3 v) {
			target.localScale = v;
		}, new Vector3(endValue, endValue, endValue), duration, Lerps.Vec3, target, false);
	}

	// The value tweened is a set of euler angles. Fast turns each axis the short way to the end
	// angles, FastBeyond360 goes through the raw difference, LocalAxisAdd adds the angles to the
	// local rotation.
	static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode) {
		if (mode == RotateMode.LocalAxisAdd) local = true;
		DOGetter<Vector3> getter;
		DOSetter<Vector3> setter;
		if (local) {
			getter = () => target.localRotation.eulerAngles;
			setter = delegate(Vector3 v) { target.localRotation = Quaternion.Euler(v); };
		} else {
			getter = () => target.rotation.eulerAngles;
			setter = delegate(Vector3 v) { target.rotation = Quaternion.Euler(v); };
		}
		if (mode == RotateMode.Fast) return DOTween.Add(getter, setter, endValue, duration, Lerps.AngleShort, target, false);
		if (mode == RotateMode.LocalAxisAdd) return DOTween.Add(getter, setter, endValue, duration, Lerps.AngleAdd, target, true);
		return DOTween.Add(getter, setter, endValue, duration, Lerps.Vec3, target, false);
	}

	static float Snap(float v, bool snapping) {
		return snapping ? (float)Math.Round(v) : v;
	}
}

// How each value type moves from its start (a) to its end (b) at eased time t.
static class Lerps {
	internal static float Float(float a, float b, float t) {
		return a + (b - a) * t;
	}

	internal static int Int(int a, int b, float t) {
		return (int)Math.Round(a + ((double)b - a) * t);
	}

	internal static long Long(long a, long b, float t) {
		return (long)Math.Round(a + ((double)b - a) * t);
	}

	internal static Vector2 Vec2(Vector2 a, Vector2 b, float t) {
		return new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t));
	}

	internal static Vector3 Vec3(Vector3 a, Vector3 b, float t) {
		return new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));
	}

	internal static Color Col(Color a, Color b, float t) {
		return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));
	}

	// Each angle turns by its shortest difference to the end angle (at most 180 degrees).
	internal static Vector3 AngleShort(Vector3 a, Vector3 b, float t) {
		return new Vector3(a.x + Shortest(a.x, b.x) * t, a.y + Shortest(a.y, b.y) * t, a.z + Shortest(a.z, b.z) * t);
	}

	// b holds the angles to add to a.
	internal static Vector3 AngleAdd(Vector3 a, Vector3 b, float t) {
		return new Vector3(a.x + b.x * t, a.y + b.y * t, a.z + b.z * t);
	}

	static float Shortest(float from, float to) {
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		else if (d < -180f) d += 360f;
		return d;
	}
}

// The easing curves: time 0..1 in, progress out (0 at the start, 1 at the end).
static class Eases {
	internal static float Evaluate(Ease ease, float t, float overshoot) {
		double x = t;
		double s = overshoot;
		double u;
		switch (ease) {
		case Ease.Linear: return t;
		case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
		case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
		case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
		case Ease.InQuad: return (float)(x * x);
		case Ease.OutQuad: return (float)(x * (2 - x));
		case Ease.InOutQuad:
			if (x < 0.5) return (float)(2 * x * x);
			u = -2 * x + 2;
			return (float)(1 - u * u / 2);
		case Ease.InQuart: return (float)(x * x * x * x);
		case Ease.OutQuart:
			u = 1 - x;
			return (float)(1 - u * u * u * u);
		case Ease.InQuint: return (float)(x * x * x * x * x);
		case Ease.OutQuint:
			u = 1 - x;
			return (float)(1 - u * u * u * u * u);
		case Ease.InOutCirc:
			if (x < 0.5) return (float)((1 - Math.Sqrt(1 - 4 * x * x)) / 2);
			u = -2 * x + 2;
			return (float)((Math.Sqrt(1 - u * u) + 1) / 2);
		case Ease.OutElastic:
			if (x <= 0) return 0f;
			if (x >= 1) return 1f;
			// amplitude 1, period 0.3 of the duration
			return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - 0.075) * (2 * Math.PI) / 0.3) + 1);
		case Ease.InBack: return (float)(x * x * ((s + 1) * x - s));
		case Ease.OutBack:
			u = x - 1;
			return (float)(u * u * ((s + 1) * u + s) + 1);
		}
		return t;
	}
}

}

namespace DG.Tweening.Core {

public delegate T DOGetter<T>();
public delegate void DOSetter<T>(T pNewValue);

}
