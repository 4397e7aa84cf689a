using UnityEngine;

/// <summary>
/// The colour a text takes in the languages shown in the built-in font (LocalizedTextMesh puts it on
/// the fallback text, the shop's card copies it); initialColor keeps the colour the text had.
/// </summary>
public class CustomColorIfForeign : MonoBehaviour {
	public Color initialColor;
	public Color color;
}
