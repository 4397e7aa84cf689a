public class LocalTime {
	public float timeScale;
	public float localTimeScale;
	public void FinishTimeScale() { }
	public void update2TimeScale2() { }
}
