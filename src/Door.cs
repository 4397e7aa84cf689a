using UnityEngine;

/// <summary>
/// A door of the level: while it is there (inst), the bandit's keys and coins are swept back; the hero
/// touching it goes through, as his state takes it (OnDoor).
/// </summary>
public class Door : MonoBehaviour {
	public static Door inst;

	void OnEnable() {
		inst = this;
	}

	void OnDisable() {
		if (inst == this) inst = null;
	}

	void TouchedByChar() {
		MainChar.instance.currentState.OnDoor();
	}
}
