using DG.Tweening;
using UnityEngine;

/// <summary>
/// The camera's shake: a shock pushes the camera (offset) a random way within its amplitude, turning
/// vibrato times over its duration, and fades to nothing. A new shock replaces the one under way.
/// </summary>
public class Shaker {
	public Vector2 offset;
	Tween shock;

	public void Shock(float duration, Vector2 amplitude, int vibrato, float unknownFloat = 0f) {
		if (shock != null) shock.Kill();
		float power = 1f;
		int frame = 0, turn = Mathf.Max(1, (int)(duration * 60f / vibrato));
		Vector2 push = Vector2.zero;
		shock = DOTween.To(() => power, v => power = v, 0f, duration).SetEase(Ease.Linear).OnUpdate(() => {
			if (frame++ % turn == 0) push = new Vector2(Random.Range(-amplitude.x, amplitude.x), Random.Range(-amplitude.y, amplitude.y));
			offset = push * power;
		});
	}
}
