using UnityEngine;

/// <summary>
/// A mission: its definition (read from the missions data file) and its run-time side. While it holds
/// a slot and is selected it counts its trigger toward its goal, tells its slot ("UpdateProgress"), and
/// is accomplished at the goal; its state and progress are kept in its data, which the save holds.
/// </summary>
public class Mission2 {
	public string id;
	public string type;
	public string group;
	public string picture;
	public int level;
	public int tier;
	public string[] lockIds;
	public float goal;
	// The event it counts on MissionMaster2.caller (bare: one more; "ISUFFIX": more by the amount;
	// "SSUFFIX": set to the amount; "CSUFFIX": check the goal).
	public string trigger;
	// Counted within one run: unfinished at the run's end, it starts again from zero.
	public bool perRun;
	public string[] customKeys;
	public float[] customValues;

	public Mission2Data data;
	public bool failed;
	// In a run and not paused.
	public bool active;
	protected MissionSlot2 slot;

	public Mission2State state {
		get { return data.state; }
		set { data.state = value; }
	}
	public float progress { get { return data.progress; } }
	public float progressPercent { get { return Mathf.Clamp01(data.progress / goal); } }
	public float amountLeft { get { return goal - data.progress; } }

	public float GetCustomData(string key) {
		int a = customKeys.Length;
		while (a-- > 0) {
			if (customKeys[a] == key) {
				return customValues[a];
			}
		}
		return 0;
	}

	// Once, when the missions start: fresh data and the listeners of its trigger.
	public void Initialize() {
		CompleteReset();
		MissionMaster2.caller.Listen(trigger, () => Add(1));
		MissionMaster2.caller.Listen<float>(trigger + "ISUFFIX", Add);
		MissionMaster2.caller.Listen<float>(trigger + "SSUFFIX", SetProgress);
		MissionMaster2.caller.Listen(trigger + "CSUFFIX", Check);
		MissionMaster2.caller.Listen("runEndResetTrigger", RunEndReset);
	}

	// Locked, no progress, no slot (-2) until the lists say otherwise.
	public virtual void CompleteReset() {
		data = new Mission2Data { id = id, state = Mission2State.locked, slotIndex = -2 };
		failed = false;
		active = false;
		slot = null;
	}

	public void SetData(Mission2Data data) {
		this.data = data;
	}

	public void PairWithSlot(MissionSlot2 slot) {
		this.slot = slot;
		slot.mission = this;
	}

	// Collected on the debrief page: finished for good, and its slot plays the collection.
	public void GetCollected() {
		state = Mission2State.finished;
		MissionMaster2.FinishMission(this);
		slot.caller.Call("Collected");
	}

	protected bool Counting() {
		return state == Mission2State.selected && slot != null && !failed;
	}

	void Add(float amount) {
		if (!Counting()) {
			return;
		}
		data.progress += amount;
		Check();
	}

	void SetProgress(float amount) {
		if (!Counting()) {
			return;
		}
		data.progress = amount;
		Check();
	}

	void Check() {
		if (!Counting()) {
			return;
		}
		if (data.progress >= goal) {
			state = Mission2State.accomplished;
		}
		UpdateSlot();
	}

	protected void UpdateSlot() {
		slot.caller.Call("UpdateProgress");
	}

	protected virtual void RunEndReset() {
		if (!perRun || state != Mission2State.selected) {
			return;
		}
		data.progress = 0;
		failed = false;
		if (slot != null) {
			UpdateSlot();
		}
	}

	public virtual void CallBeginGameplay() {
		active = true;
	}

	public void CallEndGameplay() {
		active = false;
	}

	public void CallPause() {
		active = false;
	}

	public void CallResume() {
		active = true;
	}
}
