/*
 * Makes the attached renderer blink while the component is enabled, showing it for upTime and
 * hiding it for downTime through PuppetMaster.WaitToDo callbacks.
 */
using UnityEngine;

public class FlashOnOff : MonoBehaviour {

	Renderer rend;

	string waitId;

	public int upTime = 45;
	public int downTime = 15;

	private float rnd;

	void Awake(){
		rend = GetComponent<Renderer> (); 
		waitId = GetInstanceID ().ToString()+"flash";
	}
	void OnEnable () {
		TurnOn ();
	}

	void TurnOn(){
		// Stops the chain once the object is destroyed or disabled; OnEnable starts it again.
		if (this == null || !enabled) {
			return;
		}
		rend.enabled = true;
		PuppetMaster.WaitToDo (TurnOff, upTime, waitId);
	}
	void TurnOff(){
		if (this == null || !enabled) {
			return;
		}
		rend.enabled = false;
		PuppetMaster.WaitToDo (TurnOn, downTime, waitId);
	}


}
