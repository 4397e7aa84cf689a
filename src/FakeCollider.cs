using UnityEngine;

public class FakeCollider {
	public Vector2 offset;
	public float radius;
	public bool enabled;
}
