using UnityEngine;

/// <summary>
/// The mission's tier on its strip: the number of reward cards, counted down as each card opens.
/// </summary>
public class MissionTier : MissionDisplayPart2 {
	int number;

	public override void update(Mission2 mission2, bool updateProgress) {
		if (updateProgress) {
			return;
		}
		number = mission2.tier;
		GetComponent<tk2dTextMesh>().text = number.ToString();
	}

	public void decrease() {
		number--;
		GetComponent<tk2dTextMesh>().text = number.ToString();
	}
}
