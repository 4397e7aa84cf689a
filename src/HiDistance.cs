using DG.Tweening;
using UnityEngine;

/// <summary>
/// The record marker put up in the level at the end of a record run: it shows the new best distance.
/// </summary>
public class HiDistance : MonoBehaviour {
	public void ShowNewRecord() {
		GetComponentInChildren<tk2dTextMesh>().text = UI.spacify((long)(GameHelper.instance.distance * 0.01f));
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack);
	}
}
