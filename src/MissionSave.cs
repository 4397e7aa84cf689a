using System.Collections.Generic;

/// <summary>
/// The saved state of the missions: the active ones, the finished ids and the unlocks.
/// </summary>
public class MissionSave {
	public List<Mission2Data> activeMissions = new List<Mission2Data>();
	public List<string> finishedIds = new List<string>();
	public List<string> unlocks = new List<string>();
	// The picks the game gives before the player waits for new missions (the game's end, in a content
	// update, allows 3 more).
	public int numMissionsAllowed = 100;
	public int numMissionsPicked;
	public bool unlockAll;
}
