using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A candy that flies from where it was spawned to its target, then runs its act and goes back to the
/// pool.
/// </summary>
public class CurrencyCandy : MonoBehaviour {
	public Transform target;
	public Action act;

	public void init2() {
		Vector3 to = target.position;
		to.z = transform.position.z;
		DOTween.To(() => transform.position, x => transform.position = x, to, 0.4f).SetEase(Ease.InQuad).OnComplete(Arrive);
	}

	void Arrive() {
		act();
		GetComponent<Puppet>().Pool();
	}
}
