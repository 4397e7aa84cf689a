using UnityEngine;

public class Explosion : MonoBehaviour {
	public void init2(int unknownInt = 0) { }
}
