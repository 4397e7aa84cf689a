using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One friend in the friends leaderboard: name, score and rank (the player's own rank places the
/// leaderboard window).
/// </summary>
public class FacebookEntry {
	public string name;
	public long score;
	public int rank;

	/// <summary>
	/// A copy of the prefab named after the friend (a blank object when no prefab is given).
	/// </summary>
	public GameObject GetGameObject(GameObject prefab) {
		GameObject go;
		if (prefab != null) {
			go = UnityEngine.Object.Instantiate(prefab);
		} else {
			go = new GameObject();
		}
		go.name = name;
		return go;
	}
}
