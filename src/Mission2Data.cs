/// <summary>
/// What the save keeps of a mission: its state, the slot it holds (-2: none) and its progress.
/// </summary>
public class Mission2Data {
	public string id;
	public Mission2State state;
	public int slotIndex;
	public float progress;
}
