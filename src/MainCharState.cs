using UnityEngine;

/// <summary>
/// A way the hero behaves; MainChar runs the current one. The base is the normal behaviour: the state
/// takes the hero's taps while control is allowed, gravity pulls him each frame, he bounces on the
/// ground and on gummies, and boosts push him up and forward.
/// </summary>
public class MainCharState {
	public static MainChar myChar;
	public static Puppet pup;
	public static bool canControl = true;

	public virtual void OnStart() {
		pup.RegisterControl(InputPhase.Down, ControllerButton.MouseLeft, Click, "click", 0, 0);
	}

	void Click() {
		if (canControl) OnClick();
	}

	// Gravity, down to a fall of 50 a frame at most.
	public virtual void OnUpdate() {
		myChar.vY = Mathf.Max(myChar.vY - 1.25f * myChar.time.timeScale, -50f);
	}

	public virtual void OnClick() { }
	public virtual void OnFinish() { }

	public virtual void OnLand() {
		BounceOnGround();
	}

	public virtual void OnDoor() { }
	public virtual void Success() { }

	// Back up at half the falling speed.
	public virtual void BounceOnGround() {
		myChar.vY = myChar.calcFinalRebound(-myChar.vY * 0.5f);
	}

	public virtual bool IsAnimOk(string anim) { return true; }

	public virtual void OnLandOnGummy(BasicEnemy enem) {
		enem.getSmashed();
	}

	// Up at least at minBounce (what is kept of the speed he had, less bounceAbsorb), plus the boost.
	public virtual void receiveVerticalBoost(float boost, float minBounce = 18f, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0f) {
		myChar.vY = Mathf.Max(myChar.vY * (1f - bounceAbsorb), minBounce) + boost;
	}

	public virtual void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false) {
		myChar.generalSpeed += horizontalBoost;
	}

	protected void StopControlFor(int frames) {
		canControl = false;
		pup.CancelWaitToDo("stopControl");
		pup.WaitToDo(() => canControl = true, frames, "stopControl");
	}
}
