using UnityEngine;
using DG.Tweening;

public class MainChar : MonoBehaviour {
	public static MainChar instance;
	public MainCharState currentState;
	public LocalTime time;
	public FakeCollider col;
	public float x { get; set; }
	public float y { get; set; }
	public float z { get; set; }
	public float vY;
	public float generalSpeed;
	public float maxSpd;
	public float pickpocket;
	public float groundHeightMod;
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
	public bool inNormalState;
	public bool immune;
	public bool maybeTooMuchCurrency;
	public bool zoomLocked;
	public bool stomping;
	public bool wasStomping;
	public bool fallStomping;
	public bool canStomp;
	public bool infiniteStomp;
	public void EaseThroughCake() { }
	public void BombExplode() { }
	public void DestroyBestDist() { }
	public void centerBurrito(int unknownInt) { }
	public void centerBurrito3(int unknownInt) { }
	public void centerBurrito4(int unknownInt) { }
	public void StoppedByLastBoss(LastBoss boss, bool bossDead) { }
	public void StoppedByStopWatch(LastBoss stopwatch) { }
	public void EndChili() { }
	public void HurtUpdate() { }
	public void OnHurt(bool unknownFlag) { }
	public void bigExplosion() { }
	public void midExplosion() { }
	public void FocusOnBoulder(float a, float b) { }
	public void UnFocusOnBurrito(float a, float b) { }
	public void UnFocusOnBurrito2(float a, float b) { }
	public void playAnim(string name, bool unknownFlag) { }
	public void repositionCam(Vector2 pos, float duration, Ease ease) { }
	public void ZoomTo(float a, float b, float c, Ease ease, int unknownInt = 0) { }
	public void SetvYAfter(float vY) { }
	public void QuitSpecial() { }
	public void SplurtMe(Color color, Vector3 position) { }
	public void activateBoucaneAfterBurn() { }
	public void receiveVerticalBoost(float boost, float minBounce, bool isBigBoost, bool forceBoost) { }
	public void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent, bool forceBoost = false) { }
	public void stopVerticalFor(int frames) { }
	public void Stomp() { }
	public void StompCooldown(int frames) { }
	public void StompExplosion() { }
	public float calcFinalRebound(float bounce) { return default(float); }
	public void CheckIfFinishedOnDoor() { }
	public void ReceiveTimeAttack(Vector3 position) { }
}
