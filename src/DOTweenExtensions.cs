using UnityEngine;
using DG.Tweening;

/// <summary>
/// The game's own tween shortcuts for tk2d sprites and text and for ColorUnifier, built on
/// DOTween.To: each tween starts from the value the target has when the tween starts.
/// </summary>
public static class DOTweenExtensions {
	public static Tweener DOSpriteColor(this tk2dBaseSprite target, Color endValue, float duration) {
		return DOTween.To(() => target.color, x => target.color = x, endValue, duration);
	}

	public static Tweener DOSpriteColor(this tk2dTextMesh target, Color endValue, float duration) {
		return DOTween.To(() => target.color, x => target.color = x, endValue, duration);
	}

	public static Tweener DOSpriteScale(this tk2dBaseSprite target, Vector3 endValue, float duration) {
		return DOTween.To(() => target.scale, x => target.scale = x, endValue, duration);
	}

	// Moves the right edge of the clip rectangle; the top stays where it is.
	public static Tweener DOClipRight(this tk2dClippedSprite target, float endValue, float duration) {
		return DOTween.To(() => target.clipTopRight.x, delegate(float x) {
			Vector2 c = target.clipTopRight;
			c.x = x;
			target.clipTopRight = c;
		}, endValue, duration);
	}

	public static Tweener DOColor(this ColorUnifier target, Color endValue, float duration) {
		return DOTween.To(() => target.color, x => target.color = x, endValue, duration);
	}
}
