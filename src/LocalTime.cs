/// <summary>
/// An object's own clock: its motion each frame is scaled by timeScale, which takes the object's
/// localTimeScale when update2TimeScale2 applies it.
/// </summary>
public class LocalTime {
	public float timeScale = 1f;
	public float localTimeScale = 1f;

	// Ends any change of pace: the clock runs at the normal speed again.
	public void FinishTimeScale() {
		localTimeScale = 1f;
		timeScale = 1f;
	}

	public void update2TimeScale2() {
		timeScale = localTimeScale;
	}
}
