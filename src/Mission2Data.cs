public class Mission2Data {
	public string id;
	public Mission2State state;
	public int slotIndex;
	public float progress;
}
