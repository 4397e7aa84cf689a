using UnityEngine;

/// <summary>
/// A card's shadow, kept outside the card so it stays down while the card flips: it follows the
/// card's place (at the offset it had when it began following) and turns with it.
/// </summary>
public class CardShadow : MonoBehaviour {
	public Transform toFollow;
	Transform followed;
	Vector3 offset;

	void LateUpdate() {
		if (toFollow == null) return;
		if (followed != toFollow) {
			followed = toFollow;
			offset = transform.position - toFollow.position;
		}
		transform.position = toFollow.position + offset;
		transform.rotation = toFollow.rotation;
	}
}
