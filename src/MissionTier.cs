using UnityEngine;

public class MissionTier : MonoBehaviour {
	public void decrease() { }
}
