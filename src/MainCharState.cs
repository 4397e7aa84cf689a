public class MainCharState {
	public static MainChar myChar;
	public static Puppet pup;
	public static bool canControl;
	public virtual void OnStart() { }
	public virtual void OnUpdate() { }
	public virtual void OnClick() { }
	public virtual void OnFinish() { }
	public virtual void OnLand() { }
	public virtual void OnDoor() { }
	public virtual void Success() { }
	public virtual void BounceOnGround() { }
	public virtual bool IsAnimOk(string anim) { return default(bool); }
	public virtual void OnLandOnGummy(BasicEnemy enem) { }
	public virtual void receiveVerticalBoost(float boost, float minBounce = 18f, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0f) { }
	public virtual void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false) { }
	protected void StopControlFor(int frames) { }
}
