using UnityEngine;

public class SessionStats : MonoBehaviour {
	public string currentLevel;
}
