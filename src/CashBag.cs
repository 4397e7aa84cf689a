using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A bag of money: once out, it flies to the camera and pops, its money going to the run. While it is
/// there it answers "aBagThere" (the run can't finish); the last one popped lets it finish.
/// </summary>
public class CashBag : Base {
	public float money;
	// Where it flies, under the camera.
	protected Vector3 posToGo = new Vector3(0f, 0f, 300f);
	protected virtual void OnInstantiate() {
		GameMaster.caller.ListenEcho("aBagThere", new Func<bool>(onBagThere));
		pup.WaitToDo(Go, 20);
	}
	protected virtual void PopMe() {
		PopMe2();
	}
	protected virtual void PopMe2() {
		GameMaster.playerStats.killMoney += (long)money;
		GameMaster.caller.CancelListenEcho("aBagThere", new Func<bool>(onBagThere));
		if (!GameMaster.caller.Echo("aBagThere")) {
			GameHelper.instance.canFinish = true;
			GameMaster.caller.Call("canFinish");
		}
		pup.Pool();
	}
	public virtual void Go() {
		transform.parent = GameHelper.instance.camera.transform;
		pup.Tween("MoveCenter", trans.DOLocalMove(posToGo, 0.7f).SetEase(Ease.OutBack).OnComplete(PopMe));
	}
	protected bool onBagThere() {
		return true;
	}
}
