using UnityEngine;

/// <summary>
/// A piece of debris: each frame it falls by gravity (none after noGrav), moves by vX, vY and spins by
/// vR, on the clock of the effect it belongs to (a Base above it), or else the hero's.
/// </summary>
public class PhysicalParticle : MonoBehaviour {
	public float vX;
	public float vY;
	public float vR;
	public float gravity = 1f;

	public void noGrav() {
		gravity = 0f;
	}

	void Update() {
		Base owner = GetComponentInParent<Base>();
		float scale = owner != null ? owner.time.timeScale : MainChar.instance.time.timeScale;
		vY -= gravity * scale;
		transform.position += new Vector3(vX, vY, 0f) * scale;
		transform.Rotate(new Vector3(0f, 0f, vR * scale));
	}
}
