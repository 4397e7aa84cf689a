/*
 * Runs the candybar job three times and checks what it prints. A plain run gains two gauge levels.
 * A save with t10_candycloner bought makes two candies fly and shows the received popup. A time
 * attack run unlocks the gummy boost and the opponents 5 title.
 */
using Xunit;

public class CandyBarTests {
	[Fact]
	public void CandyBarJobFillsTheGaugeGivesACandyALevelAndTheTimeAttackUnlocks() {
		var run = JobRunner.Run("candybar", "level=2", "dust=60", "assigned=1", "toLevel=4", "toDust=30");
		Assert.Equal("fill 0.3, text \"140 to the next candy\", candies 1", run["start"]);
		Assert.Equal("2", run["levels"]);
		Assert.Equal("1, 2, 3", run["count shown"]);
		Assert.Equal("fill 0.1, text \"270 to the next candy\", candies 3", run["end"]);
		Assert.Equal("none", run["popups"]);
		// The save option takes its value from ShopTests.SaveWithBought for the item id, so this
		// run starts with that item bought.
		var cloner = JobRunner.Run("candybar", "level=0", "dust=20", "assigned=0", "toLevel=1", "toDust=10", "save=" + ShopTests.SaveWithBought("t10_candycloner"));
		Assert.Equal("2", cloner["candies flown"]);
		Assert.Equal("0, 1, 2", cloner["count shown"]);
		Assert.Equal("pop_candyReceived", cloner["popups"]);
		var ta = JobRunner.Run("candybar", "ta", "taLevel=3", "level=1", "points=900", "gain=5000");
		Assert.Equal("3", ta["levels"]);
		Assert.Equal("pop_forDebrief(bb gummyboost unlock), pop_forDebrief(unlock opponents 5 title)", ta["popups"]);
		Assert.Equal("level 6, points 1400, opponents 6 True, gummy boost True", ta["time attack"]);
		Assert.Equal("fill 0.7, text \"level 6\", candies 6", ta["end"]);
	}
}
