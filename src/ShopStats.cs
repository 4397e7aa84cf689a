public static class ShopStats {
	// The dust that makes the next candy: 10 more for each candy had.
	public static long DustNeeded(int level) { return 10L * (level + 1); }
	public static long PointsNeededTimeAttack(int level) { return default(long); }
}
