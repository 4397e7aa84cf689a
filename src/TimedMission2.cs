using UnityEngine;

/// <summary>
/// A mission to reach its goal within a time in one run: its clock (currentTime, in seconds) runs down
/// during the run; when it runs out first, the mission has failed for that run.
/// </summary>
public class TimedMission2 : Mission2 {
	// The seconds a run gives.
	public float time;
	public float currentTime;

	public override void CompleteReset() {
		base.CompleteReset();
		currentTime = time;
	}

	public override void CallBeginGameplay() {
		base.CallBeginGameplay();
		currentTime = time;
		GameMaster.allPlaysPuppet.SetUpdate(Tick, "timedMission " + id);
	}

	void Tick() {
		if (!active || !Counting()) {
			return;
		}
		currentTime -= Time.deltaTime;
		if (currentTime <= 0) {
			currentTime = 0;
			failed = true;
			UpdateSlot();
		}
	}

	protected override void RunEndReset() {
		base.RunEndReset();
		currentTime = time;
	}
}
