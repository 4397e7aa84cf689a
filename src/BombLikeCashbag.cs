/*
 * Plays a bag-with-bomb sequence: the bag spins and flies to a point near posToGo under the
 * camera, then its child "bomb" is detached, grows, and homes in on the main character each frame
 * until it is close enough horizontally to explode. The bag itself is scaled to zero while the
 * bomb moves on. The level may finish only once no bag answers the "aBagThere" echo, which is
 * checked both 40 fixed frames after the pop and at the explosion.
 */
using DG.Tweening;
using UnityEngine;

public class BombLikeCashbag : CashBag
{
	protected override void OnInstantiate()
	{
		base.OnInstantiate();
		AudioController.Play("BB3_SFX_Piniata_Popup");
		this.spr.color = new Color(1f, 1f, 1f, 1f);
		// On first spawn the child is found and its rest position stored; on reuse it is
		// reattached, since Go2 moves it to the bag's parent, and its pose is reset.
		if (this.bomb == null)
		{
			this.bomb = base.transform.Find("bomb");
			this.startPos = this.bomb.transform.localPosition;
		}
		else
		{
			this.bomb.parent = base.transform;
			this.bomb.transform.localPosition = this.startPos;
			this.bomb.rotation = new Quaternion();
			this.bomb.localScale = new Vector3(1f, 1f, 1f);
		}
		base.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	protected override void PopMe()
	{
		// vT is the bomb's per-frame homing step, restarted at 1 for each pop.
		this.vT = 1f;
		this.PopMe2();
	}

	protected override void PopMe2()
	{
		this.PopMe3();
		GameMaster.allPlaysPuppet.WaitToDo(delegate
		{
			GameMaster.caller.CancelListenEcho<bool>("aBagThere", this.onBagThere);
			if (!GameMaster.caller.Echo("aBagThere"))
			{
				GameHelper.instance.canFinish = true;
				GameMaster.caller.Call("canFinish");
			}
		}, 40, null, UpdatePhase.FixedUpdate, 0);
	}

	public override void Go()
	{
		base.Go();
		base.transform.parent = GameHelper.instance.camera.transform;
		this.trans.rotation = new Quaternion();
		Vector3 target = this.posToGo;
		// timeDelay picks the offset: above 0.001 up to 0.1 shifts left and up, above 0.1 shifts
		// left and down, otherwise a random spread of about 100 each way.
		if (this.timeDelay <= 0.1f && this.timeDelay > 0.001f)
		{
			target.x += (float)UnityEngine.Random.Range(-200, -200);
			target.y += (float)UnityEngine.Random.Range(300, 300);
		}
		else if (this.timeDelay > 0.1f)
		{
			target.x += (float)UnityEngine.Random.Range(-200, -200);
			target.y += (float)UnityEngine.Random.Range(-300, -300);
		}
		else
		{
			target.x += (float)UnityEngine.Random.Range(-100, 100);
			target.y += (float)UnityEngine.Random.Range(-100, 100);
		}
		target.z = 300f;
		this.pup.Tween("WhiteFlash", new Tween[]
		{
			this.trans.DORotate(new Vector3(0f, 0f, 360f), 0.25f, RotateMode.FastBeyond360).SetDelay(0.1f).OnComplete(this.Go2)
		});
		this.pup.Tween("MoveCenter", new Tween[]
		{
			this.trans.DOLocalMove(target, 0.7f, false).SetEase(Ease.OutBack, 2.1f)
		});
	}

	private void Go2()
	{
		// Waits timeDelay*60 fixed frames (0.2 gives 12), then detaches the bomb so the bag's
		// shrink below does not shrink it too.
		this.pup.WaitToDo(delegate
		{
			this.bomb.transform.parent = this.transform.parent;
			this.pup.Tween("MoveCenter", new Tween[]
			{
				this.bomb.DOScale(1.5f, 0.25f).SetEase(Ease.OutBack, 2.1f).OnComplete(this.PopMe)
			});
		}, (int)(this.timeDelay * 60f), null, UpdatePhase.FixedUpdate, 0);
		this.pup.Tween("fade", new Tween[]
		{
			this.transform.DOScale(0f, 0.25f).SetDelay(this.timeDelay - 0.1f)
		});
	}

	protected void PopMe3()
	{
		this.PopMe3Completed();
		this.pup.Tween("MoveCenter", new Tween[]
		{
			this.bomb.DOScale(1f, 0.35f).SetEase(Ease.InSine)
		});
	}

	private void gotoChar()
	{
		Vector3 charPosition = MainChar.instance.transform.position;
		Vector3 bombPosition = this.bomb.position;
		float dy = charPosition.y - bombPosition.y;
		float dx = charPosition.x - bombPosition.x;
		float distance = Mathf.Sqrt(dx * dx + dy * dy);
		float angle = Mathf.Atan2(dy, dx);
		// Speed grows geometrically, so 1 becomes 2.4 and then 3.94; clamping to the distance
		// keeps the bomb from overshooting the character.
		this.vT *= 1.1f;
		this.vT += 1.3f;
		this.vT = Mathf.Min(distance, this.vT);
		bombPosition.x += Mathf.Cos(angle) * this.vT;
		bombPosition.y += Mathf.Sin(angle) * this.vT;
		this.bomb.position = bombPosition;
		if (Mathf.Abs(dx) < 50f)
		{
			this.PopMe4FinalExplosion();
		}
	}

	private void PopMe3Completed()
	{
		this.pup.SetUpdate(this.gotoChar, "pop2", UpdatePhase.Update, 0);
	}

	private void PopMe4FinalExplosion()
	{
		this.pup.Pool();
		MainChar.instance.doNotDie = false;
		GameMaster.caller.CancelListenEcho<bool>("aBagThere", this.onBagThere);
		if (!GameMaster.caller.Echo("aBagThere"))
		{
			GameHelper.instance.canFinish = true;
			GameMaster.caller.Call("canFinish");
		}
		MainChar.instance.BombExplode();
	}

	private Transform bomb;

	private Vector3 startPos;

	private float vT;

	public float timeDelay = 0.2f;
}
