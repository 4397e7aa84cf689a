/// <summary>
/// Two input phases, Down and Up, with no other values.
/// </summary>
public enum InputPhase { Down, Up }
