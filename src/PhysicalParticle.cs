using UnityEngine;

public class PhysicalParticle : MonoBehaviour {
	public float vR;
	public void noGrav() { }
}
