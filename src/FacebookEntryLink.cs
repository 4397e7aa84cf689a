using UnityEngine;

/// <summary>
/// An object that shows one friend's entry (a leaderboard row); its texts read the entry from here.
/// </summary>
public class FacebookEntryLink : MonoBehaviour {
	public FacebookEntry entry;
}
