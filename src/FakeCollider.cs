using UnityEngine;

/// <summary>
/// A round hit zone: radius around the object's position moved by offset. While enabled, the hero
/// touches it when it overlaps his own (MainChar.col).
/// </summary>
public class FakeCollider : MonoBehaviour {
	public Vector2 offset;
	public float radius;

	public bool Overlaps(FakeCollider other) {
		Vector2 gap = (Vector2)transform.position + offset - ((Vector2)other.transform.position + other.offset);
		return gap.magnitude < radius + other.radius;
	}
}
