using UnityEngine;

public class ScaleUpWhenBig : MonoBehaviour {
	bool wasBig = false;
	Renderer rend;
	void Start () {
		rend = GetComponent<Renderer>();
	}
	
	void Update () {
		// wasBig makes it happen once: the first frame x is under 200 the object grows by 1.5 and
		// moves.
		if(transform.localPosition.x < 200 && !wasBig) {
			BecomeBig();
		}
	}
	
	void BecomeBig() {
		wasBig = true;
		transform.localScale *= 1.5f;
		transform.Translate(new Vector2( -300f, 200f));
	}
}
