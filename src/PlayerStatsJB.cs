using System.Collections.Generic;

/// <summary>
/// What the player did during one run.
/// </summary>
public class PlayerStatsJB {
	public List<SpecialEvent> specialEvents = new List<SpecialEvent>();
	public long killMoney;
	public bool doubleMoney;
	public long cashThisRun;
}
