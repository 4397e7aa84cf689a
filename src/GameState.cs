/// <summary>
/// The game's states; EndRun sets Debrief when a run's debrief begins.
/// </summary>
public enum GameState { None, Debrief, Paused }
