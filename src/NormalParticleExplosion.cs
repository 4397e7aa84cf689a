using UnityEngine;

/// <summary>
/// A burst of debris. Floating in space, its pieces drift straight away from its centre at drift.
/// </summary>
public class NormalParticleExplosion : MonoBehaviour {
	public float drift = 10f;

	public void floatInSpace() {
		foreach (PhysicalParticle p in GetComponentsInChildren<PhysicalParticle>()) {
			Vector2 away = ((Vector2)(p.transform.position - transform.position)).normalized * drift;
			p.vX = away.x;
			p.vY = away.y;
		}
	}
}
