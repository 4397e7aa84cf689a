/*
 * Pops a sprite in to a third of its size, shrinks it away after 0.35 seconds while it spins once,
 * then returns it to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class BoucanePuff : Base
{
	private void OnInstantiate()
	{
		this.spr.scale = Vector3.zero;
		this.pup.Tween("popMe", new Tween[]
		{
			this.spr.DOSpriteScale(new Vector3(0.33f, 0.33f, 1f), 0.2f).SetEase(Ease.OutBack),
			this.spr.DOSpriteScale(Vector3.zero, 0.2f).SetDelay(0.35f),
			this.trans.DORotate(new Vector3(0f, 0f, -360f), 0.55f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad).OnComplete(this.pup.Pool)
		});
	}
}
