/// <summary>
/// Whether the interface answers the player's taps.
/// </summary>
public static class UIControl {
	public static bool canControl = true;
}
