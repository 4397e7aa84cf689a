/*
 * When Unity reports a pause with true, the object is deactivated and then reactivated after a
 * delay of 1.
 */
using UnityEngine;
using I2.Loc;

public class ReloadWhenReturn : MonoBehaviour {
	void OnApplicationPause(bool focusStatus) {
		if(focusStatus) {
			gameObject.SetActive(false);
			PuppetMaster.WaitToDo(()=> {
				gameObject.SetActive(true);
			}, 1);
		}
	}
}
