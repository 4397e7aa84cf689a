public static class GummyStats {
	public static float flappyHorizontal;
	public static float manboyConstantBoost;
	public static float manboyHorizontal;
	public static float manboyVertical;
}
