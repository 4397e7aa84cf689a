using DG.Tweening;
using UnityEngine;

/// <summary>
/// A card of the debrief's tally (pickpocket, new game, timed double, permanent double): it pops in when
/// its step comes; the permanent double card leaves its fuel gauge out when no multiplier is running.
/// </summary>
public class UIDebriefCard : MonoBehaviour {
	public void Show(bool skipFuels = false) {
		gameObject.SetActive(true);
		Transform fuels = transform.Find("fuels");
		if (fuels != null) fuels.gameObject.SetActive(!skipFuels);
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
	}
}
