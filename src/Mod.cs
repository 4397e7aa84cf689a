using System.Collections.Generic;

public class Mod {
	public static List<Mod> mods;
}
