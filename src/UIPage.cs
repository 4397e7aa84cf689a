using UnityEngine;

/// <summary>
/// A screen or popup: Show activates it and sends it OnShow(instant), Hide sends OnHide(instant) and
/// deactivates it.
/// </summary>
public class UIPage : UIItem {
	public void Show(bool instant = false, bool pushHistory = true) {
		gameObject.SetActive(true);
		SendMessage("OnShow", instant);
	}

	public void Hide(bool instant = false, bool pushHistory = true) {
		if (!gameObject.activeSelf) return;
		SendMessage("OnHide", instant);
		gameObject.SetActive(false);
	}
}
