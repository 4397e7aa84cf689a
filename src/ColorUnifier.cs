using UnityEngine;

/// <summary>
/// One colour for every sprite and text below it, so a group fades or tints as one.
/// </summary>
public class ColorUnifier : MonoBehaviour {
	Color _color = Color.white;

	public Color color {
		get { return _color; }
		set {
			_color = value;
			foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>(true)) {
				sprite.color = value;
			}
			foreach (tk2dTextMesh text in GetComponentsInChildren<tk2dTextMesh>(true)) {
				text.color = value;
			}
		}
	}
}
