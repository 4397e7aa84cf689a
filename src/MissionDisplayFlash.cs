/*
 * Fades a sprite from opaque to transparent in 0.25 s to signal a mission's progress, hiding the
 * object otherwise. update picks by mission type whether to flash, and CompleteFlash hides it when
 * the fade ends.
 */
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
		if (tk2dSystem.CurrentPlatform == "2x")
		{
			spr.scale *= 2f;
		}
	}

	private void Start()
	{
		gameObject.SetActive(false);
	}

	public override void update(Mission2 mission2, bool updateProgress)
	{
		if (spr == null)
		{
			return;
		}
		if (!updateProgress)
		{
			gameObject.SetActive(false);
			return;
		}
		// Zero progress never flashes. "aftermath" flashes when progress rises and "distance" when
		// it falls, e.g. 0.5 then 0.4 flashes.
		bool shouldFlash = mission2.progress > 0f;
		if (shouldFlash && mission2.type == "aftermath")
		{
			shouldFlash = lastProgress < mission2.progress;
			lastProgress = mission2.progress;
		}
		else if (shouldFlash && mission2.type == "distance")
		{
			shouldFlash = lastProgress > mission2.progress;
			lastProgress = mission2.progress;
		}
		else if (shouldFlash && mission2.type == "onUpdate")
		{
			double now = SaveObject.Get<Times>().now;
			// More than 1.0 of Times.now must pass between calls.
			shouldFlash = now - lastUpdateTime > 1.0;
			lastUpdateTime = now;
		}
		else if (shouldFlash && mission2.type == "timed")
		{
			shouldFlash = mission2.failed;
		}
		else if (shouldFlash && mission2.type == "curSpd")
		{
			shouldFlash = false;
		}
		if (shouldFlash)
		{
			gameObject.SetActive(true);
			spr.color = new Color(1f, 1f, 1f, 1f);
			if (twe != null)
			{
				// Killing the running fade keeps its OnComplete from hiding the object mid-flash.
				twe.Kill(false);
			}
			twe = spr.DOSpriteColor(new Color(1f, 1f, 1f, 0f), 0.25f).OnComplete(CompleteFlash);
		}
	}

	private void CompleteFlash()
	{
		gameObject.SetActive(false);
		twe = null;
	}
}
