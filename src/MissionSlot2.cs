/*
 * Holds one slot's mission and a lazily created Caller for its events.
 */
using UnityEngine;

public class MissionSlot2 {
	private Caller _caller;
	public Caller caller {
		get {
			if (_caller == null) {
				_caller = new Caller();
			}
			return _caller;
		}
	}

	public Mission2 mission;
}
