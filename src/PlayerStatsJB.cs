using System.Collections.Generic;

public class PlayerStatsJB {
	public List<SpecialEvent> specialEvents;
	public long killMoney;
	public bool doubleMoney;
	public long cashThisRun;
}
