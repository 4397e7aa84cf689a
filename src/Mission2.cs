public class Mission2 {
	public string id;
	public string type;
	public string group;
	public string picture;
	public int level;
	public int tier;
	public string[] lockIds;
	public Mission2State state { get; set; }
	public Mission2Data data;
	public float progress;
	public float progressPercent;
	public float amountLeft;
	public float goal;
	public bool failed;
	public bool active;
	public float GetCustomData(string key) { return default(float); }
	public void Initialize() { }
	public void CompleteReset() { }
	public void SetData(Mission2Data data) { }
	public void PairWithSlot(MissionSlot2 slot) { }
	public void GetCollected() { }
	public void CallBeginGameplay() { }
	public void CallEndGameplay() { }
	public void CallPause() { }
	public void CallResume() { }
}
