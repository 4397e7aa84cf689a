/// <summary>
/// Two values, Update and FixedUpdate, naming an update phase.
/// </summary>
public enum UpdatePhase { Update, FixedUpdate }
