using Xunit;

public class SmallJobTests {
	[Fact]
	public void FlashOnOffBlinksUpThenDownAndStopsWhenDisabled() {
		var run = JobRunner.Run("flashonoff", "upTime=45", "downTime=15", "frames=120");
		Assert.Equal("on 45, off 15, on 45, off 15", run["runs"]);
		var stopped = JobRunner.Run("flashonoff", "upTime=10", "downTime=5", "frames=60", "disable=20");
		Assert.Equal("on 10, off 5, on 45", stopped["runs"]);
	}
}
