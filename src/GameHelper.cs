using UnityEngine;

/// <summary>
/// The level's helper, in the level scene: its Awake starts the run (the run's puppet and stats, the
/// missions' gameplay session).
/// </summary>
public class GameHelper : MonoBehaviour {
	public static GameHelper instance;
	// When the ad gummy (unlocked with the pinatas) began to spawn, on the game's clock.
	public static double addGummySpawnTime;
	public static void SetAddGummySpawnTime() {
		addGummySpawnTime = SaveObject.Get<Times>().now;
	}

	// The run is over: the missions' gameplay session ends (the helper goes with the level's scene).
	public static void EndSession() {
		if (MissionMaster2.started) MissionMaster2.EndGameplaySession();
	}

	public float generalSpeed;
	public Camera camera;
	// False while a cash bag is out: the run can't finish before it's done.
	public bool canFinish = true;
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
		Master.caller.Call("showMissionIcons");
		GameMaster.allPlaysPuppet.SetUpdate(ScrollLevel, "scrollLevel");
	}

	// The level's container scrolls past the hero at the run's speed (the hero keeps his x; the moving
	// things of the level scroll themselves, see BasicSimpleEntity).
	void ScrollLevel() {
		if (levelContainer != null) levelContainer.position += new Vector3(-generalSpeed * Time.deltaTime * 60f, 0f, 0f);
	}

	// The run is over: its distance is checked against the mode's best, the debrief takes the game's
	// timers and shows its screens one after another (each popup's closing leads to the next).
	public void EndRun() {
		Progress p = SaveObject.Get<Progress>();
		float best = p.timeAttackOpen ? p.bestDistanceTA : riftLevel > 0 ? p.bestDistanceRift : p.bestDistance;
		Debrief.inst.willShowBestDist = distance > best;
		if (distance > best) {
			if (p.timeAttackOpen) p.bestDistanceTA = distance;
			else if (riftLevel > 0) p.bestDistanceRift = distance;
			else p.bestDistance = distance;
		}
		FPI.inst.totalDistance = distance;
		FPI.ListenOnce(Master.caller, "finishedPopup", Debrief.inst.DecideNextDebriefScreen);
		FPI.ListenOnce(Master.caller, "callPaypals", CallPaypals);
		PuppetMaster.gameState = GameState.Debrief;
		Debrief.inst.ShowDebrief();
	}

	// The paypals bring the run's double money: its card comes after their flight.
	static void CallPaypals() {
		PuppetMaster.WaitToDo(Debrief.inst.ShowDebriefShowDoubleTimed2, 45);
	}

	// The game is finished: the ending plays for five seconds, then the debrief goes on.
	public void GameEndCutscene() {
		UIPage ending = UI.GetPage("sc_gameEnd", true);
		ending.Show();
		PuppetMaster.WaitToDo(delegate {
			ending.Hide();
			Debrief.inst.DecideNextDebriefScreen();
		}, 300);
	}
	// The last boss's lifebar (in the "bossHealth" page) goes to percent, at once or over 0.3 s.
	public void UpdateLastBossHealth(float percent, bool instant) {
		SetLifebar("bossLifebar", percent, instant);
	}
	// The hero's lifebar beside it.
	public void UpdateMyHealth(float percent, bool instant) {
		SetLifebar("myLifebar", percent, instant);
	}
	static void SetLifebar(string name, float percent, bool instant) {
		tk2dClippedSprite bar = UI.Get<tk2dClippedSprite>(name);
		if (instant) bar.clipTopRight = new Vector2(percent, bar.clipTopRight.y);
		else bar.DOClipRight(percent, 0.3f);
	}
	// The particles of path at the object (moved by offsetX, offsetY), thrown up to spread apart and
	// lift upward; with stayOnObject they stay on the object.
	public void spawnParticles(Component at, string path, float offsetX, float offsetY, float spread, float lift, bool stayOnObject) {
		GameObject burst = Puppet.instantiate(path, at.transform.position + new Vector3(offsetX, offsetY, -1f), stayOnObject ? at.transform : null);
		foreach (PhysicalParticle p in burst.GetComponentsInChildren<PhysicalParticle>()) {
			p.vX = Random.Range(-spread, spread);
			p.vY = lift + Random.Range(-spread, spread);
		}
	}
}
