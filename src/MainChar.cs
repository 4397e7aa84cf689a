using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The hero. His puppet runs his frame: the current state's OnUpdate, the move by vY on his clock, the
/// landing on the ground (the state's OnLand) and the touch of colliders. Taps reach the state through
/// the puppet's "click" control (see MainCharState). SwitchState changes his state, QuitSpecial goes
/// back to the normal one.
/// </summary>
public class MainChar : MonoBehaviour {
	public static MainChar instance;
	public MainCharState currentState;
	public LocalTime time = new LocalTime();
	public FakeCollider col;
	public float x {
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, y, z); }
	}
	public float y {
		get { return transform.position.y; }
		set { transform.position = new Vector3(x, value, z); }
	}
	public float z {
		get { return transform.position.z; }
		set { transform.position = new Vector3(x, y, value); }
	}
	public float vY;
	// The run's speed, which the level's helper holds.
	public float generalSpeed {
		get { return GameHelper.instance.generalSpeed; }
		set { GameHelper.instance.generalSpeed = value; }
	}
	public float maxSpd;
	public float pickpocket;
	public float groundHeightMod = 75f;
	public Vector2 defaultCamPos;
	public GameObject tomatoSplash;
	public GameObject bullRocket;
	public bool inCottonCandy;
	public bool inRift;
	public bool doNotDie;
	public bool savedByChili2;
	public bool onLastBoss;
	public bool isBeast;
	public bool isPollo;
	public bool isPineapple;
	public bool isBison;
	public bool inNormalState = true;
	public bool immune;
	public bool maybeTooMuchCurrency;
	public bool zoomLocked;
	public bool stomping;
	public bool wasStomping;
	public bool fallStomping;
	public bool canStomp = true;
	public bool infiniteStomp;
	// The hero goes through the blasted cake: nothing hits him for half a second.
	public void EaseThroughCake() {
		immune = true;
		MainCharState.pup.WaitToDo(() => immune = false, 30, "easeThroughCake");
	}
	// A bomb bursts on the hero: it throws him up and forward (as his state takes boosts).
	public void BombExplode() {
		bigExplosion();
		receiveVerticalBoost(30f, 18f, true, false);
		receiveHorizontalBoost(30f, 0.5f);
	}
	// The best distance's marker in the level goes.
	public void DestroyBestDist() {
		HiDistance marker = FindObjectOfType<HiDistance>();
		if (marker != null) Destroy(marker.gameObject);
	}
	// The camera centres on the hero over that many seconds (the last boss comes into view)...
	public void centerBurrito(int seconds) {
		repositionCam(new Vector2(0f, defaultCamPos.y), seconds, Ease.InOutSine);
	}
	// ...closes in on him while the boss cooks him...
	public void centerBurrito3(int seconds) {
		centerBurrito(seconds);
		ZoomTo(1.5f, seconds, 0f, Ease.InOutSine);
	}
	// ...and draws back for the boss's explosion.
	public void centerBurrito4(int seconds) {
		centerBurrito(seconds);
		ZoomTo(0.8f, seconds, 0f, Ease.InOutSine);
	}
	// The last boss holds the hero (its clip shows him): he stops rising. When its health is gone he
	// rides its explosion (onLastBoss) until it sends him on. Saved by the chili, his chili burns the
	// boss when it would cook him.
	public void StoppedByLastBoss(LastBoss boss, bool bossDead) {
		vY = 0f;
		onLastBoss = bossDead;
		if (savedByChili2) boss.mc.Listen("askForStop", boss.GetHurtByChili);
	}
	// The time attack's stopwatch caught up: the hero stops rising where it holds him.
	public void StoppedByStopWatch(LastBoss stopwatch) {
		vY = 0f;
	}
	// The chili that saved him is spent.
	public void EndChili() {
		savedByChili2 = false;
	}
	int hurtFrames;
	// While hurt the hero blinks (4 frames shown, 4 hidden), then he's shown and the update ends.
	public void HurtUpdate() {
		hurtFrames--;
		GetComponent<Renderer>().enabled = hurtFrames <= 0 || hurtFrames / 4 % 2 == 0;
		if (hurtFrames <= 0) MainCharState.pup.SetUpdate(null, "displayUpdate");
	}
	// The hero is hurt: thrown up, he blinks for a second (the one caller, the last boss, gives false).
	public void OnHurt(bool unknownFlag) {
		vY = Mathf.Max(vY, 0f) + 20f;
		hurtFrames = 60;
		MainCharState.pup.SetUpdate(HurtUpdate, "displayUpdate");
	}
	public void bigExplosion() {
		Puppet.instantiate("MainCharEffects/ExplosionBig", transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion>().init2(1);
	}
	public void midExplosion() {
		Puppet.instantiate("MainCharEffects/ExplosionMid", transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion>().init2(1);
	}
	// The camera pulls out to zoom over duration seconds to show the boulder (the bandit's safe), unless a
	// special holds the zoom (zoomLocked).
	public void FocusOnBoulder(float zoom, float duration) {
		if (!zoomLocked) ZoomTo(zoom, duration, 0f, Ease.OutQuad);
	}
	// Back on the hero: the camera's place, and zoom over duration seconds.
	public void UnFocusOnBurrito(float zoom, float duration) {
		repositionCam(defaultCamPos, duration, Ease.OutQuad);
		UnFocusOnBurrito2(zoom, duration);
	}
	public void UnFocusOnBurrito2(float zoom, float duration) {
		if (!zoomLocked) ZoomTo(zoom, duration, 0f, Ease.InOutQuad);
	}
	tk2dSpriteAnimator anim;
	// Only the clips the state accepts; without restart, a clip already playing goes on.
	public void playAnim(string name, bool restart) {
		if (!currentState.IsAnimOk(name) || !restart && anim.CurrentClipName == name) return;
		anim.Play(name);
	}
	// The camera's place from the hero.
	public void repositionCam(Vector2 pos, float duration, Ease ease) {
		MainCharState.pup.Tween("camPos", DOTween.To(() => Cameraman.inst.offset, v => Cameraman.inst.offset = v, pos, duration).SetEase(ease));
	}
	// The camera's zoom goes to zoom over duration, after delay.
	public void ZoomTo(float zoom, float duration, float delay, Ease ease, int unknownInt = 0) {
		MainCharState.pup.Tween("zoom", DOTween.To(() => Cameraman.inst.zoom, v => Cameraman.inst.zoom = v, zoom, duration).SetDelay(delay).SetEase(ease));
	}
	bool vYAfterSet;
	float vYAfter;
	// vY takes that value at the next frame, after the state's update.
	public void SetvYAfter(float vY) {
		vYAfterSet = true;
		vYAfter = vY;
	}
	// A special state ends: back to a new normal state (nothing to do when already normal).
	public void QuitSpecial() {
		if (currentState is MainCharStateNormal) return;
		inNormalState = true;
		SwitchState(new MainCharStateNormal());
	}
	// A splash of that colour stays stuck on the hero where it hit.
	public void SplurtMe(Color color, Vector3 position) {
		Puppet.instantiate("MainCharEffects/SplurtOnChar", position, transform).GetComponent<ParticleSystem>().startColor = color;
	}
	// The hero smokes after a burn: a puff behind him every 4 frames for a second.
	public void activateBoucaneAfterBurn() {
		int left = 60;
		MainCharState.pup.SetUpdate(() => {
			if (left % 4 == 0) Puppet.instantiate("MainCharEffects/BoucanePuff", transform.position + new Vector3(-40f, 0f, 1f));
			if (--left <= 0) MainCharState.pup.SetUpdate(null, "boucane");
		}, "boucane");
	}
	// Boosts go through the state, which may ignore them.
	public void receiveVerticalBoost(float boost, float minBounce, bool isBigBoost, bool forceBoost) {
		currentState.receiveVerticalBoost(boost, minBounce, isBigBoost, forceBoost);
	}
	public void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent, bool forceBoost = false) {
		currentState.receiveHorizontalBoost(horizontalBoost, strugglHelpPercent, forceBoost);
	}
	int stopVertical;
	// vY is held at 0 for that many frames.
	public void stopVerticalFor(int frames) {
		stopVertical = frames;
	}
	// The stomp: a dive at full fall speed; the next one waits for the cooldown unless stomps are
	// infinite.
	public void Stomp() {
		stomping = true;
		vY = -50f;
		if (!infiniteStomp) StompCooldown(30);
	}
	// No stomp for that many frames.
	public void StompCooldown(int frames) {
		canStomp = false;
		MainCharState.pup.CancelWaitToDo("stompCooldown");
		MainCharState.pup.WaitToDo(() => canStomp = true, frames, "stompCooldown");
	}
	// A landing: a stomp's ends in a blast (wasStomping tells the last landing was a stomp's).
	public void StompExplosion() {
		wasStomping = stomping;
		if (!stomping) return;
		stomping = false;
		midExplosion();
	}
	// A rebound too small to see is none: the hero stays on the ground.
	public float calcFinalRebound(float bounce) {
		return bounce < 3f ? 0f : bounce;
	}
	// A special that ended at a door: the door is taken now.
	public void CheckIfFinishedOnDoor() {
		if (Door.inst != null) currentState.OnDoor();
	}
	// Time bonuses won this run (time attack).
	public int timeBonuses;
	public void ReceiveTimeAttack(Vector3 position) {
		timeBonuses++;
	}

	void Awake() {
		instance = this;
		MainCharState.myChar = this;
		MainCharState.pup = GetComponent<Puppet>();
		MainCharState.canControl = true;
		col = GetComponent<FakeCollider>();
		anim = GetComponent<tk2dSpriteAnimator>();
		SwitchState(new MainCharStateNormal());
		MainCharState.pup.SetUpdate(HeroUpdate, "mainUpdate");
	}

	void Start() {
		Cameraman.inst.offset = defaultCamPos;
	}

	// The hero changes behaviour: the old state finishes, then the new one starts. The new one is
	// current already while the old one finishes, so a QuitSpecial from there does nothing more.
	public void SwitchState(MainCharState state) {
		MainCharState old = currentState;
		currentState = state;
		if (old != null) old.OnFinish();
		state.OnStart();
	}

	// The hero goes through the rift's portal: in the rift nothing falls.
	public void EnterRift() {
		inRift = true;
		GameMaster.caller.Call("noGravity");
	}

	// The ground's height; the hero stands groundHeightMod above it.
	public float groundLevel = -590f;
	void HeroUpdate() {
		currentState.OnUpdate();
		if (vYAfterSet) {
			vYAfterSet = false;
			vY = vYAfter;
		}
		if (stopVertical > 0) {
			stopVertical--;
			vY = 0f;
		}
		y += vY * time.timeScale;
		if (y <= groundLevel + groundHeightMod && vY <= 0f) {
			y = groundLevel + groundHeightMod;
			currentState.OnLand();
			if (generalSpeed <= 0f) StopOnGround();
		}
		TouchColliders();
	}

	bool runOver;
	// Stopped on the ground in his normal state, the hero's run is over: it's compiled a second later
	// ("CompileRun", which the last boss's death cancels), once. Not while the last boss holds him,
	// something on its way keeps him alive (doNotDie) or a bag is out (canFinish).
	void StopOnGround() {
		if (runOver || onLastBoss || doNotDie || !GameHelper.instance.canFinish || !(currentState is MainCharStateNormal) || MainCharState.pup.GetWaitToDo("CompileRun") != null) return;
		MainCharState.pup.WaitToDo(() => {
			runOver = true;
			GameHelper.instance.EndRun();
		}, 60, "CompileRun");
	}

	List<FakeCollider> touching = new List<FakeCollider>();
	// A collider touches the hero on the frame it first overlaps his own.
	void TouchColliders() {
		List<FakeCollider> before = touching;
		touching = new List<FakeCollider>();
		foreach (FakeCollider c in FindObjectsOfType<FakeCollider>()) {
			if (c != col && c.enabled && col.enabled && c.Overlaps(col)) touching.Add(c);
		}
		foreach (FakeCollider c in touching) {
			if (!before.Contains(c)) Touch(c);
		}
	}

	// The touched object hears "TouchedByChar"; a live gummy is landed on, as the state handles it. In
	// the bandit, a key goes to the totem and a coin is collected for its golds.
	void Touch(FakeCollider c) {
		c.SendMessage("TouchedByChar");
		BasicEnemy enemy = c.GetComponent<BasicEnemy>();
		if (enemy != null && !enemy.isDead) currentState.OnLandOnGummy(enemy);
		MainCharStateManboy bandit = currentState as MainCharStateManboy;
		if (bandit == null) return;
		ManboySpilledItem key = c.GetComponent<ManboySpilledItem>();
		if (key != null) bandit.AcquireTotemPiece(key);
		ManboyBonus coin = c.GetComponent<ManboyBonus>();
		if (coin == null) return;
		coin.GetDestroyed();
		bandit.ReceiveGolds(coin.colIdentity == "manboyMinor" ? GummyStats.manboyMinorGolds : GummyStats.manboyImportantGolds);
	}
}
