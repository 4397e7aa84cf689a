using UnityEngine;

public class MissionDisplayPart2 : MonoBehaviour {
	public bool isProgressDisplay;
	public virtual void update(Mission2 mission2, bool updateProgress) { }
}
