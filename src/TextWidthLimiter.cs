using UnityEngine;

public class TextWidthLimiter : MonoBehaviour {
	public float myWidth;
}
