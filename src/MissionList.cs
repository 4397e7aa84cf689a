using System.Collections.Generic;

/// <summary>
/// The missions data file (Resources/Missions.json): the definitions, the timed ones apart.
/// </summary>
public class MissionList {
	public List<Mission2> missions;
	public List<TimedMission2> timedMissions;
}
