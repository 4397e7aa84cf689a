/*
 * Checks the leaderboard's window of ten rows. The job prints the rows around the player's rank
 * and the scroll buttons while it pages. In-process, the first shown index is checked to be
 * clamped to the signed-in entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LeaderboardTests {
	public LeaderboardTests() {
		Host.Reset();
		GS.FBManager.instance.SignOut();
	}

	[Fact]
	public void LeaderboardJobShowsTenRowsAroundMyRankPagesAndHidesRowsWhenSignedOut() {
		var run = JobRunner.Run("leaderboard", "friends=25", "rank=14", "down=1", "up=2");
		Assert.StartsWith("9 friend9 25 500, ", run["rows"]);
		Assert.Contains(", 14 me 18 000, ", run["rows"]);
		Assert.EndsWith(", 18 friend18 12 000", run["rows"]);
		Assert.Equal("up True, down True", run["scroll"]);
		Assert.Equal("first rank 16, 10 rows, up True, down False", run["after down 1"]);
		Assert.Equal("first rank 6, 10 rows, up True, down True", run["after up 1"]);
		Assert.Equal("first rank 1, 10 rows, up False, down True", run["after up 2"]);
		var signedOut = JobRunner.Run("leaderboard", "signedOut");
		Assert.Equal("none", signedOut["rows"]);
		Assert.Equal("up False, down False", signedOut["scroll"]);
	}

	static void SignIn(int count, int myRank) {
		List<FacebookEntry> entries = new List<FacebookEntry>();
		// Entries are ranked 1 to count in order, so the entry at myRank − 1 is the player's own.
		for (int i = 1; i <= count; i++) entries.Add(new FacebookEntry { name = "f" + i, rank = i });
		GS.FBManager.instance.SignIn(entries, entries[myRank - 1]);
	}

	[Fact]
	public void TheWindowOfTenIsClampedToTheEntries() {
		SignIn(25, 20);
		LeaderboardEntry.FirstShow();
		// With 25 entries and rank 20 the window starts at 14, and any start is kept between 0 and
		// 25 − 10 = 15. With 7 entries it stays 0; signed out, 12 is kept unclamped.
		Assert.Equal(14, LeaderboardEntry.firstShown);
		LeaderboardEntry.ShowWithFirstIndex(30);
		Assert.Equal(15, LeaderboardEntry.firstShown);
		LeaderboardEntry.ShowWithFirstIndex(-5);
		Assert.Equal(0, LeaderboardEntry.firstShown);
		SignIn(7, 7);
		LeaderboardEntry.FirstShow();
		Assert.Equal(0, LeaderboardEntry.firstShown);
		GS.FBManager.instance.SignOut();
		LeaderboardEntry.ShowWithFirstIndex(12);
		Assert.Equal(12, LeaderboardEntry.firstShown);
	}
}
