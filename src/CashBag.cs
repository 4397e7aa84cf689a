using DG.Tweening;
using UnityEngine;

/// <summary>
/// A bag of money in the level. While it is out it answers "aBagThere", so the run can't finish
/// (GameHelper.canFinish). The hero's touch sends it (Go) to the middle of the screen (posToGo, in the
/// camera's space), where it pops (PopMe): its money goes to the run, and the run may finish when no
/// other bag answers.
/// </summary>
public class CashBag : Base {
	public float money;
	protected Vector3 posToGo;
	bool gone;

	protected virtual void OnInstantiate() {
		gone = false;
		posToGo = new Vector3(0f, 0f, 300f);
		GameHelper.instance.canFinish = false;
		GameMaster.caller.ListenEcho<bool>("aBagThere", onBagThere);
	}

	void TouchedByChar() {
		if (!gone) Go();
	}

	// The bag leaves the level for the screen; until what it holds has arrived the hero doesn't die.
	public virtual void Go() {
		gone = true;
		MainChar.instance.doNotDie = true;
		transform.parent = GameHelper.instance.camera.transform;
		pup.Tween("MoveCenter", transform.DOLocalMove(posToGo, 0.7f).SetEase(Ease.OutBack).OnComplete(PopMe));
	}

	protected virtual void PopMe() {
		GameMaster.playerStats.killMoney += (long)money;
		PopMe2();
	}

	// The bag is done: it stops answering, and without another bag the run can finish.
	protected virtual void PopMe2() {
		MainChar.instance.doNotDie = false;
		GameMaster.caller.CancelListenEcho<bool>("aBagThere", onBagThere);
		if (!GameMaster.caller.Echo("aBagThere")) {
			GameHelper.instance.canFinish = true;
			GameMaster.caller.Call("canFinish");
		}
		pup.Pool();
	}

	protected bool onBagThere() {
		return true;
	}
}
