using UnityEngine;

public class UIDebriefCard : MonoBehaviour {
	public void Show(bool skipFuels = false) { }
}
