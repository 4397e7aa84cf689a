using UnityEngine;

public class ScaleUpWhenBig : MonoBehaviour {
	bool wasBig = false;
	Renderer rend;
	void Start () {
		rend = GetComponent<Renderer>();
	}
	
	void Update () {
		// No check on wasBig, so while x stays under 200 the object grows by 1.5 and moves every
		// frame.
		if(transform.localPosition.x < 200) {
			BecomeBig();
		}
	}
	
	void BecomeBig() {
		wasBig = true;
		transform.localScale *= 1.5f;
		transform.Translate(new Vector2( -300f, 200f));
	}
}
