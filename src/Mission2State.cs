/// <summary>
/// Counted only while selected; accomplished at the goal, finished when collected.
/// </summary>
public enum Mission2State { locked, available, selected, accomplished, finished, achievement }
