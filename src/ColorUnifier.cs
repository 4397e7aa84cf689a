using UnityEngine;

public class ColorUnifier : MonoBehaviour {
	public Color color;
}
