/*
 * When enabled under reverseScreen, mirrors the object vertically and moves it to a fixed local
 * position.
 */
using UnityEngine;

public class FlipOnEnable : MonoBehaviour {


	void OnEnable(){
		if (GameHelper.instance.reverseScreen) {

			transform.localScale = new Vector3 (1, -1, 1);
			transform.localPosition = new Vector3 (83, 59, 183);
		}
	}
}
