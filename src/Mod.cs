using System.Collections.Generic;

/// <summary>
/// A mod of the game, as the mods page lists it; mods holds the mods there are.
/// </summary>
public class Mod {
	public static List<Mod> mods = new List<Mod>();
	public string name;
}
