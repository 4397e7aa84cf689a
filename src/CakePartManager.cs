using UnityEngine;

public class CakePartManager {
	public static CakePartManager currentManager;
	public bool touchChar;
	public void VerifyDistanceSections(Vector3 position, float distance, int unknownInt) { }
}
