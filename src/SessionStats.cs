using UnityEngine;

/// <summary>
/// What the next session plays: the level scene to load.
/// </summary>
public class SessionStats : MonoBehaviour {
	public string currentLevel = "Level1";
}
