/// <summary>
/// The game-wide event hub and the store's seasonal flags.
/// </summary>
public static class Master {
	public static Caller caller = new Caller();
	public static bool isSale;
	public static bool isHolidayEvent;
	public static bool isContentUpdate;
}
