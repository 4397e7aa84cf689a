using UnityEngine;

public class NormalParticleExplosion : MonoBehaviour {
	public void floatInSpace() { }
}
