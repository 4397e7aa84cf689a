using UnityEngine;

/// <summary>
/// The friends leaderboard page: it shows the ten rows around the player's rank, and its up and down
/// buttons page ten rows at a time while there are more.
/// </summary>
public class LeaderboardPage : MonoBehaviour {
	void OnShow() {
		LeaderboardEntry.FirstShow();
		UpdateButtons();
	}

	void ScrollUp() {
		LeaderboardEntry.ShowWithFirstIndex(LeaderboardEntry.firstShown - 10);
		UpdateButtons();
	}

	void ScrollDown() {
		LeaderboardEntry.ShowWithFirstIndex(LeaderboardEntry.firstShown + 10);
		UpdateButtons();
	}

	void UpdateButtons() {
		LeaderboardEntry.CanScrollUp();
		UI.GetButton("btDownLeaderboard").available = LeaderboardEntry.CanScrollDown();
	}
}
