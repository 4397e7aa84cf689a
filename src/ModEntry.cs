using UnityEngine;

public class ModEntry : MonoBehaviour {
	public void Setup(Mod mod) { }
}
