using UnityEngine;

public class CustomColorIfForeign : MonoBehaviour {
	public Color initialColor;
	public Color color;
}
