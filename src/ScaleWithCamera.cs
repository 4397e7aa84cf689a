/*
 * Scales the object by how far the screen aspect departs from 16:9.
 */
using UnityEngine;


public class ScaleWithCamera : MonoBehaviour
{
	public float myCompensation = 1f;
	
	public static float ratio;
	
	static Camera cam;
	
	public static float GetRatio() {
		// A ratio of 0 means it has not been computed yet; after the first computation the value
		// is cached for all instances.
		if(ratio == 0f) {
			cam = UI.camera;
			ratio = 16f / 9f / ((float)cam.pixelWidth / cam.pixelHeight);
		}
		return ratio;
	}
	
	void Update()
	{
		float multiplier = GetRatio();
		// On a 4:3 screen the ratio is 1.333, giving 1 + |1.2 − 1.6| = 1.4; on a 2:1 screen it is
		// 0.889, giving about 1.133.
		multiplier = 1f + Mathf.Abs(1.2f - (multiplier * 1.2f)) * myCompensation;
		transform.localScale = new Vector3(multiplier, multiplier, 1);
	}
}
