public class TimedMission2 : Mission2 {
	public float currentTime;
}
