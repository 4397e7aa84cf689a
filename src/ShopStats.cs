using UnityEngine;

/// <summary>
/// The candy gauge's thresholds: what each level needs (never 0).
/// </summary>
public static class ShopStats {
	// Candy dust for the next candy: 100, then 50 more for each candy already earned.
	public static long DustNeeded(int level) { return 100 + 50 * Mathf.Max(0, level); }
	// Time attack points for the next level: 500, then 250 more for each level already reached.
	public static long PointsNeededTimeAttack(int level) { return 500 + 250 * Mathf.Max(0, level); }
}
