using System;
using UnityEngine;

/// <summary>
/// A button: a tap on its collider, while it is available and the interface has control, selects it:
/// its SetInvoke callback gets it, and its function is sent by name to its object and the ones above.
/// </summary>
public class UIButton : UIItem {
	public bool available = true;
	public string function;
	Action<UIItem> invoke;
	// Set by DisableAllBut: while set, only the button of that name answers taps.
	static string onlyButton;

	public static void DisableAllBut(string name) { onlyButton = name; }

	public void SetInvoke(Action<UIItem> invoke) { this.invoke = invoke; }

	protected override void Awake() {
		base.Awake();
		Awake2();
	}

	protected virtual void Awake2() { }

	protected virtual void OnDestroy() { }

	void OnMouseUpAsButton() {
		if (!available || !UIControl.canControl) return;
		if (onlyButton != null) {
			if (onlyButton != name) return;
			onlyButton = null;
		}
		CleanSelect(false);
	}

	protected virtual void CleanSelect(bool instant) {
		if (invoke != null) invoke(this);
		if (!string.IsNullOrEmpty(function)) {
			for (Transform t = transform; t != null; t = t.parent) {
				foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
					if (mb != this) mb.SendMessage(function, this);
			}
		}
	}
}
