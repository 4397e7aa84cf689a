using UnityEngine;

/// <summary>
/// One row of the mods page: shows its mod's name on its text.
/// </summary>
public class ModEntry : MonoBehaviour {
	public void Setup(Mod mod) {
		GetComponentInChildren<tk2dTextMesh>().text = mod.name;
	}
}
