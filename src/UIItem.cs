using UnityEngine;

/// <summary>
/// An object of the interface, found by its name through UI.Get; `group` lets UI.HideGroup hide it
/// with the others of its group.
/// </summary>
public class UIItem : MonoBehaviour {
	public string group;

	protected virtual void Awake() {
		UI.Register(this);
	}
}
