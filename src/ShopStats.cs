public static class ShopStats {
	public static long DustNeeded(int level) { return default(long); }
	public static long PointsNeededTimeAttack(int level) { return default(long); }
}
