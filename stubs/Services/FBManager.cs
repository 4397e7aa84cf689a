// Stand-in for the sign-in and friends service (GS.FBManager): signed out, with no entries,
// until the host signs in with the entries of the run (the friends list and the player's own).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GS {

public class FBManager {
	public static FBManager instance = new FBManager();
	// The prefab of a friend's avatar shown in the debrief's friend multiplier section.
	public static GameObject friendInMultSection;

	// The friends leaderboard (null while signed out) and the player's own entry in it.
	public List<FacebookEntry> facebookEntries;
	public FacebookEntry myEntry;

	public void SignIn(List<FacebookEntry> entries, FacebookEntry me) {
		facebookEntries = entries == null ? new List<FacebookEntry>() : entries;
		myEntry = me;
	}

	public void SignOut() {
		facebookEntries = null;
		myEntry = null;
	}
}

}
