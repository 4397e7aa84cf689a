using UnityEngine;

public class GameHelper {
	public static GameHelper instance;
	public static void SetAddGummySpawnTime() { }
	public static void EndSession() { }
	public float generalSpeed;
	public Camera camera;
	public bool canFinish;
	public bool isEnding;
	public float distance;
	public int riftLevel;
	public Transform levelContainer;
	public AudioObject portalLoop;
	public Shaker shaker;
	public bool hasAlreadyPlayedCookinator;
	public bool reverseScreen;
	public void GameEndCutscene() { }
	public void UpdateLastBossHealth(float percent, bool instant) { }
	public void UpdateMyHealth(float percent, bool instant) { }
	public void spawnParticles(Component at, string path, float a, float b, float c, float d, bool e) { }
}
