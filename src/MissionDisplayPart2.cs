using UnityEngine;

/// <summary>
/// A part of a mission's display (an icon in the hud, a strip on the debrief page): update shows the
/// mission; a progress update reaches the parts marked isProgressDisplay (the others keep what they show).
/// </summary>
public class MissionDisplayPart2 : MonoBehaviour {
	public bool isProgressDisplay;
	public virtual void update(Mission2 mission2, bool updateProgress) { }
}
