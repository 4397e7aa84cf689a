using UnityEngine;

/// <summary>
/// A coin flying to the run's counter.
/// </summary>
public class Currency : MonoBehaviour {
	// The golds it adds to the run when it arrives.
	public long value;

	// The run is over: the coin counts at once instead of finishing its flight.
	public void falseFinish() {
		GameMaster.playerStats.killMoney += value;
		gameObject.SetActive(false);
	}
}
