using System.Collections.Generic;
using UnityEngine;

// The friends leaderboard: ten rows around the player's rank, paged by the up and down buttons.
public static partial class Program {
	// The page with its ten rows (rank, name and score texts) and its two buttons.
	public static GameObject LeaderboardScene() {
		BootScene();
		GameObject page = Obj(GameObject.Find("boot").transform.Find("ui").gameObject, "leaderboardContinue", typeof(UIPage), typeof(LeaderboardPage));
		for (int i = 0; i < 10; i++) {
			GameObject row = Obj(page, "row" + i);
			foreach (string part in new[] { "rank", "name", "score" }) Obj(row, part, typeof(tk2dTextMesh), typeof(ShowFacebook)).GetComponent<ShowFacebook>().show = part;
			row.AddComponent<LeaderboardEntry>().diffIndex = i;
		}
		Obj(page, "btUpLeaderboard", typeof(UIButton)).GetComponent<UIButton>().function = "ScrollUp";
		Obj(page, "btDownLeaderboard", typeof(UIButton)).GetComponent<UIButton>().function = "ScrollDown";
		page.SetActive(false);
		return page;
	}

	static string Rows(GameObject page) {
		List<string> rows = new List<string>();
		foreach (LeaderboardEntry row in page.GetComponentsInChildren<LeaderboardEntry>())
			rows.Add(row.transform.Find("rank").GetComponent<tk2dTextMesh>().text + " " + row.transform.Find("name").GetComponent<tk2dTextMesh>().text + " " + row.transform.Find("score").GetComponent<tk2dTextMesh>().text);
		return rows.Count == 0 ? "none" : string.Join(", ", rows);
	}

	static string Scrolls() {
		return "up " + UI.GetButton("btUpLeaderboard").available + ", down " + UI.GetButton("btDownLeaderboard").available;
	}

	// friends entries (the player among them at rank), then down/up taps on the page's buttons.
	// signedOut (no entries): the rows are hidden.
	[Job("leaderboard")]
	static void LeaderboardJob(Options o) {
		int count = o.Int("friends", 25), rank = o.Int("rank", 14);
		GameObject page = LeaderboardScene();
		if (!o.Flag("signedOut")) {
			List<FacebookEntry> entries = new List<FacebookEntry>();
			for (int i = 1; i <= count; i++) entries.Add(new FacebookEntry { name = i == rank ? "me" : "friend" + i, rank = i, score = (count + 1 - i) * 1500 });
			GS.FBManager.instance.SignIn(entries, rank <= count ? entries[rank - 1] : null);
		}
		UI.GetPage("leaderboardContinue").Show();
		Print("rows", Rows(page));
		Print("scroll", Scrolls());
		for (int i = 1; i <= o.Int("down", 2); i++) {
			Host.TapOn(UI.Get("btDownLeaderboard").gameObject);
			Print("after down " + i, "first rank " + (LeaderboardEntry.firstShown + 1) + ", " + page.GetComponentsInChildren<LeaderboardEntry>().Length + " rows, " + Scrolls());
		}
		for (int i = 1; i <= o.Int("up", 2); i++) {
			Host.TapOn(UI.Get("btUpLeaderboard").gameObject);
			Print("after up " + i, "first rank " + (LeaderboardEntry.firstShown + 1) + ", " + page.GetComponentsInChildren<LeaderboardEntry>().Length + " rows, " + Scrolls());
		}
	}
}
