using UnityEngine;

public class Shaker {
	public void Shock(float duration, Vector2 amplitude, int unknownInt, float unknownFloat = 0f) { }
}
