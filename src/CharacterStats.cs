/// <summary>
/// What the new game plus stripes give: each candy in a stripe raises its effect by one step.
/// </summary>
public static class CharacterStats {
	// The token (candy dust) multiplier in effect: ×1 until a run raises it.
	public static float currentTokenMultiplier = 1;
	// The speed cap: ×1, and 0.1 more for each candy in its stripe.
	public static float maxOverclock(int level) { return (10 + level) / 10f; }
	// The money multiplier of new game plus: ×1, and 0.5 more for each candy in its stripe.
	public static float cashMultiplier(int level) { return 1f + 0.5f * level; }
	// The money a run starts with: 1 000 for each candy in its stripe.
	public static long startingMoney(int level) { return 1000L * level; }
	// The highest token multiplier: ×1, and 1 more for each candy in its stripe.
	public static float maxTokenMult(int level) { return 1 + level; }
}
