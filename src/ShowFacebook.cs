using UnityEngine;

/// <summary>
/// A text of a leaderboard row: the name, rank or score of the row's entry.
/// </summary>
public class ShowFacebook : MonoBehaviour {
	// "name", "rank" or "score"
	public string show = "name";

	public void OnUpdate() {
		FacebookEntry entry = GetComponentInParent<FacebookEntryLink>().entry;
		tk2dTextMesh text = GetComponent<tk2dTextMesh>();
		if (show == "rank") text.text = entry.rank.ToString();
		else if (show == "score") text.text = UI.spacify(entry.score);
		else text.text = entry.name;
	}
}
