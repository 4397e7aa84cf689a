using UnityEngine;

/// <summary>
/// What is left of a gummy the hero landed on: thrown up and back (spinning with spin set), it falls off the
/// screen and goes back to the pool.
/// </summary>
public class EnemyVictim : MonoBehaviour {
	public void Start2(bool a, bool spin, bool c, bool d) {
		Puppet pup = GetComponent<Puppet>();
		Vector3 v = new Vector3(Random.Range(-8f, -4f), Random.Range(16f, 22f), 0f);
		float vR = spin ? Random.Range(-12f, 12f) : 0f;
		pup.SetUpdate(() => {
			transform.position += v;
			v.y -= 1.25f;
			transform.Rotate(new Vector3(0f, 0f, vR));
			if (transform.position.y < -1000f) pup.Pool();
		}, "fall");
	}
}
