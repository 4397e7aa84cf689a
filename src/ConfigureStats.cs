/// <summary>
/// Holds one public integer, currentChar, and has no behaviour of its own.
/// </summary>
public class ConfigureStats {
	public int currentChar;
}
