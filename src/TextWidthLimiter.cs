using UnityEngine;

/// <summary>
/// Keeps a Unity TextMesh no wider than myWidth (0: no limit) by shrinking its characters as much as
/// the text needs; a shorter text grows back to the size it had when the limiter was added.
/// </summary>
public class TextWidthLimiter : MonoBehaviour {
	public float myWidth;
	TextMesh tm;
	float fullSize;

	void Awake() {
		tm = GetComponent<TextMesh>();
		fullSize = tm.characterSize;
	}

	void LateUpdate() {
		if (myWidth <= 0) return;
		tm.characterSize = fullSize;
		float width = GetComponent<Renderer>().bounds.size.x / transform.lossyScale.x;
		if (width > myWidth) tm.characterSize = fullSize * myWidth / width;
	}
}
