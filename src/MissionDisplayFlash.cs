using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

public class MissionDisplayFlash : MissionDisplayPart2
{
	private tk2dSprite spr;

	private Tweener twe;

	private double lastUpdateTime;

	private float lastProgress;

	private void Awake()
	{
		spr = GetComponent<tk2dSprite>();
		if ((string)tk2dSystem.CurrentPlatform == "2x")
		{
			spr.scale *= 2f;
		}
	}

	private void Start()
	{
		((Component)(object)this).gameObject.SetActive(false);
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if ((UnityEngine.Object)spr == (UnityEngine.Object)null)
		{
			return;
		}
		if (!updateProgress)
		{
			((Component)(object)this).gameObject.SetActive(false);
			return;
		}
		// Zero progress never flashes; unlisted types flash on any positive progress.
		bool flag = mission2.progress > 0f;
		if (flag && mission2.type == "aftermath")
		{
			flag = lastProgress < mission2.progress;
			lastProgress = mission2.progress;
		}
		else if (flag && mission2.type == "distance")
		{
			// Distance flashes when progress drops, the reverse of aftermath.
			flag = lastProgress > mission2.progress;
			lastProgress = mission2.progress;
		}
		else if (flag && mission2.type == "onUpdate")
		{
			double now = SaveObject.Get<Times>().now;
			// lastUpdateTime moves on every call, so steady calls no more than 1.0 apart never
			// flash.
			flag = now - lastUpdateTime > 1.0;
			lastUpdateTime = now;
		}
		else if (flag && mission2.type == "timed")
		{
			flag = mission2.failed;
		}
		else if (flag && mission2.type == "curSpd")
		{
			flag = false;
		}
		if (flag)
		{
			((Component)(object)this).gameObject.SetActive(true);
			((tk2dBaseSprite)spr).color = new Color(1f, 1f, 1f, 1f);
			if (twe != null)
			{
				// Kill without completing, so the old tween's OnComplete cannot hide the object
				// during the new flash.
				twe.Kill(false);
			}
			twe = DOTweenExtensions.DOSpriteColor((tk2dBaseSprite)(object)spr, new Color(1f, 1f, 1f, 0f), 0.25f).OnComplete(new TweenCallback(CompleteFlash));
		}
	}

	private void CompleteFlash()
	{
		((Component)(object)this).gameObject.SetActive(false);
		twe = null;
	}
}
