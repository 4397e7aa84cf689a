using UnityEngine;

/// <summary>
/// The level's helper, in the level scene: its Awake starts the run (the run's puppet and stats, the
/// missions' gameplay session).
/// </summary>
public class GameHelper : MonoBehaviour {
	public static GameHelper instance;
	public static void SetAddGummySpawnTime() { }

	// The run is over: the missions' gameplay session ends and the helper goes with the level.
	public static void EndSession() {
		if (MissionMaster2.started) MissionMaster2.EndGameplaySession();
		instance = null;
	}

	public float generalSpeed;
	public Camera camera;
	public bool canFinish;
	public bool isEnding;
	public float distance;
	public int riftLevel;
	public Transform levelContainer;
	public AudioObject portalLoop;
	public Shaker shaker = new Shaker();
	public bool hasAlreadyPlayedCookinator;
	public bool reverseScreen;

	void Awake() {
		instance = this;
		GameMaster.allPlaysPuppet = GetComponent<Puppet>();
		if (GameMaster.allPlaysPuppet == null) GameMaster.allPlaysPuppet = gameObject.AddComponent<Puppet>();
		GameMaster.playerStats = new PlayerStatsJB();
		Master.caller.Call("newGameplaySession");
		MissionMaster2.BeginGameplaySession();
	}

	public void GameEndCutscene() { }
	public void UpdateLastBossHealth(float percent, bool instant) { }
	public void UpdateMyHealth(float percent, bool instant) { }
	// The particles of path at the object (moved by a, b), thrown up to c apart and d upward; with e
	// they stay on the object.
	public void spawnParticles(Component at, string path, float a, float b, float c, float d, bool e) {
		GameObject burst = Puppet.instantiate(path, at.transform.position + new Vector3(a, b, -1f), e ? at.transform : null);
		foreach (PhysicalParticle p in burst.GetComponentsInChildren<PhysicalParticle>()) {
			p.vX = Random.Range(-c, c);
			p.vY = d + Random.Range(-c, c);
		}
	}
}
