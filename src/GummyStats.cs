/// <summary>
/// The gummies' gameplay values: the push each special gives the hero.
/// </summary>
public static class GummyStats {
	public static float flappyHorizontal = 30f;
	// The bandit: speed gained each frame on the log, the launch at the end, and the golds of a coin
	// (minor, important).
	public static float manboyConstantBoost = 0.04f;
	public static float manboyHorizontal = 60f;
	public static float manboyVertical = 40f;
	public static float manboyMinorGolds = 5f;
	public static float manboyImportantGolds = 50f;
}
