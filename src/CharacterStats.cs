public static class CharacterStats {
	public static float currentTokenMultiplier;
	public static float maxOverclock(int level) { return default(float); }
	// The money multiplier of new game plus: ×1, and 0.5 more for each candy in its stripe.
	public static float cashMultiplier(int level) { return 1f + 0.5f * level; }
	public static long startingMoney(int level) { return default(long); }
	public static float maxTokenMult(int level) { return default(float); }
}
