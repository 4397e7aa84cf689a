/*
 * The object swings about z by the sine of accumulated time, scaled by amplitude and by the main
 * character's time scale, while its particle spin is damped.
 */
using UnityEngine;

public class RotateBackAndForth : MonoBehaviour {
	float time = 0.5f;
	public float spd = -2f, frequency = 1f, amplitude = 1f;
	void Update () {
			time += MainChar.instance.time.timeScale * frequency;
		spd = Mathf.Sin(time);
		transform.Rotate(new Vector3(0f,0f,spd * amplitude * MainChar.instance.time.timeScale));
		var particle = GetComponent<PhysicalParticle>();
		// Each frame vR becomes 0.9·vR − 0.3, so it settles toward −3.
		particle.vR *= 0.9f;
		particle.vR -= 0.3f;
	}
}
