/*
 * Every enable resets the local rotation and starts a loop that adds angle degrees about local z.
 * Each step waits stop seconds and then tweens for duration; disabling kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class RotateTween : MonoBehaviour {
	public float angle = 180;
	float duration = .66666f;
	float stop = .33333f;
	Tweener twe;
	
	public Ease ease = Ease.InOutQuad;
	
	void OnEnable(){
		transform.localRotation = new Quaternion();
		Loop();
	}

	void Loop(){
		twe = transform.DORotate(new Vector3(0f, 0f, angle), duration, RotateMode.LocalAxisAdd).SetDelay(stop).SetEase(ease).OnComplete(Loop);
	}
	void OnDisable(){
		twe.Kill();
		twe = null;
	}
}
