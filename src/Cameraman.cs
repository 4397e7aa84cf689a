using UnityEngine;

public class Cameraman : MonoBehaviour {
	public static Cameraman inst;
	public float lowerLimit;
}
