/// <summary>
/// The gummies' gameplay values: the push each special gives the hero.
/// </summary>
public static class GummyStats {
	public static float flappyHorizontal = 30f;
	public static float manboyConstantBoost;
	public static float manboyHorizontal;
	public static float manboyVertical;
}
