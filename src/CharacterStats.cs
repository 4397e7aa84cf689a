public static class CharacterStats {
	public static float currentTokenMultiplier;
	public static float maxOverclock(int level) { return default(float); }
	public static float cashMultiplier(int level) { return default(float); }
	public static long startingMoney(int level) { return default(long); }
	public static float maxTokenMult(int level) { return default(float); }
}
