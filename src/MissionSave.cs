using System.Collections.Generic;

public class MissionSave {
	public List<string> finishedIds;
	public int numMissionsAllowed;
	public int numMissionsPicked;
	public bool unlockAll;
}
