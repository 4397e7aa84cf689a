using UnityEngine;

/// <summary>
/// A cake of the level (the current one once it wakes): its sections are its children. touchChar: the
/// hero counts as touching it. A blast breaks the sections near it.
/// </summary>
public class CakePartManager : MonoBehaviour {
	public static CakePartManager currentManager;
	public bool touchChar;

	void Awake() {
		currentManager = this;
	}

	// The sections within distance of the position break (they go away); unknownInt: the one
	// caller gives 1.
	public void VerifyDistanceSections(Vector3 position, float distance, int unknownInt) {
		for (int i = 0; i < transform.childCount; i++) {
			Transform section = transform.GetChild(i);
			if (((Vector2)(section.position - position)).magnitude < distance) section.gameObject.SetActive(false);
		}
	}
}
