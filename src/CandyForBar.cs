/*
 * Animates one candy from a fixed start point. It flies about 180 units left with a small random
 * offset while turning and doubling in size, then returns to the start point, upright and at
 * normal size. Finally it runs the caller's callback and destroys itself.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CandyForBar : MonoBehaviour
{
	internal void Go(Action actionFinish)
	{
		this.actionFinish = actionFinish;
		base.transform.localPosition = this.startPoint;
		base.transform.rotation = Quaternion.Euler(0f, 0f, -270f);
		base.transform.DORotate(new Vector3(0f, 0f, -135f), 0.35f, RotateMode.Fast).SetEase(Ease.OutQuad);
		base.transform.DOLocalMove(this.startPoint + new Vector3(-180f, 0f, 0f) + new Vector3((float)UnityEngine.Random.Range(-30, 30), (float)UnityEngine.Random.Range(-30, 30), 0f), 0.35f, false).SetEase(Ease.OutQuint).OnComplete(this.Go2);
		base.transform.DOScale(2f, 0.4f).SetEase(Ease.OutBack);
	}

	private void Go2()
	{
		base.transform.DOLocalMove(this.startPoint + new Vector3(0f, 0f, -10f), 0.25f, false).SetEase(Ease.InQuint).OnComplete(this.Go3);
		base.transform.DORotate(Vector3.zero, 0.2f, RotateMode.Fast).SetEase(Ease.InQuad);
		base.transform.DOScale(1f, 0.2f).SetEase(Ease.InQuart).SetDelay(0.05f);
	}

	private void Go3()
	{
		// The callback runs first, so it may still use this object before Destroy removes it at
		// the end of the frame.
		this.actionFinish();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private Action actionFinish;

	private Vector3 startPoint = new Vector3(-305.0615f, -77.9f, 0.1f);
}
