using System.Collections.Generic;

/// <summary>
/// The saved state of the missions: the active ones, the finished ids and the unlocks.
/// </summary>
public class MissionSave {
	public List<Mission2Data> activeMissions = new List<Mission2Data>();
	public List<string> finishedIds = new List<string>();
	public List<string> unlocks = new List<string>();
	public int numMissionsAllowed;
	public int numMissionsPicked;
	public bool unlockAll;
}
