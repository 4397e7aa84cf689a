using UnityEngine;

/// <summary>
/// The level's camera rig: each frame it follows the hero at its offset from him (never below
/// lowerLimit), pushed by the level's shaker, and its camera's view is sized by the zoom.
/// </summary>
public class Cameraman : MonoBehaviour {
	public static Cameraman inst;
	public float lowerLimit;
	public Vector2 offset;
	public float zoom = 1f;
	float size;

	void Awake() {
		inst = this;
		size = GetComponent<Camera>().orthographicSize;
	}

	void LateUpdate() {
		GetComponent<Camera>().orthographicSize = size / zoom;
		if (MainChar.instance == null) return;
		Vector2 shake = GameHelper.instance.shaker.offset;
		transform.position = new Vector3(MainChar.instance.x + offset.x + shake.x, Mathf.Max(MainChar.instance.y + offset.y, lowerLimit) + shake.y, transform.position.z);
	}
}
