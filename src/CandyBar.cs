/*
 * Shows progress toward the next candy as a clipped gauge with a label, plus a candy count.
 * UpdateGauge sets state instantly or tweens currentDust toward the target. When a level is
 * crossed, the gauge fills, BeginNextLevel drains it to zero, and BeginNextLevelFinish plays the
 * candy award and calls UpdateGauge again with the stored targets, so several levels are shown one
 * at a time. busy blocks new tweens while a level-up plays. In time-attack mode the thresholds
 * come from the saved time-attack level, and that progress is written back to the save.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using UnityEngine;

public class CandyBar : MonoBehaviour
{
	private void Awake()
	{
		this.gauge = base.transform.Find("gauge").GetComponent<tk2dClippedSprite>();
		this.dustLeft = base.transform.Find("gauge/CenterMe/dustLeft").GetComponent<tk2dTextMesh>();
		this.numCandies = base.transform.Find("CenterMe2/numCandies").GetComponent<tk2dTextMesh>();
		this.originalColor = this.gauge.color;
		// The optional "x2" badge starts hidden and only pops during a doubled award.
		if (base.transform.Find("x2") != null)
		{
			base.transform.Find("x2").localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public void UpdateGauge(int level, int levelsToRemove, long dust, bool instant = true)
	{
		this.timeAttackRemove = (int)SaveObject.Get<Progress>().timeAttackTotalLevel;
		this.levelsToRemove = levelsToRemove;
		if (instant)
		{
			this.currentLevel = this.targetLevel = level;
			this.currentDust = this.targetDust = dust;
			this.UpdateGaugeInstant();
		}
		else
		{
			this.targetLevel = level;
			this.targetDust = dust;
			// While busy, only the targets change; the level-up chain picks them up when it calls
			// this again.
			if (!this.busy)
			{
				if (this.twe != null)
				{
					// Any unfinished tween is dropped without completing, so its OnComplete does
					// not run.
					this.twe.Kill(false);
				}
				if (this.isTimeAttack)
				{
					// For example, needing 100 with 130 points fills to 100, levels up, and leaves
					// 30 as the new target.
					if (dust > ShopStats.PointsNeededTimeAttack((int)SaveObject.Get<Progress>().timeAttackTotalLevel))
					{
						level = this.currentLevel + 1;
						this.targetDust -= ShopStats.PointsNeededTimeAttack((int)SaveObject.Get<Progress>().timeAttackTotalLevel);
					}
					if (level > this.currentLevel)
					{
						this.twe = DOTween.To(() => this.currentDust, delegate(long x)
						{
							this.currentDust = x;
						}, ShopStats.PointsNeededTimeAttack((int)SaveObject.Get<Progress>().timeAttackTotalLevel), 0.3f).SetEase(Ease.InOutSine).OnComplete(delegate
						{
							this.BeginNextLevel();
						}).OnUpdate(delegate
						{
							this.UpdateGaugeInstant();
						});
					}
					else
					{
						this.twe = DOTween.To(() => this.currentDust, delegate(long x)
						{
							this.currentDust = x;
						}, this.targetDust, 0.3f).SetEase(Ease.InOutSine).OnComplete(this.FinishUpdateGauge).OnUpdate(delegate
						{
							this.UpdateGaugeInstant();
						});
					}
				}
				else if (level > this.currentLevel)
				{
					// Fills the bar to this level's requirement; the level is offset by the
					// time-attack level read above.
					this.twe = DOTween.To(() => this.currentDust, delegate(long x)
					{
						this.currentDust = x;
					}, ShopStats.DustNeeded(this.currentLevel - this.timeAttackRemove), 0.3f).SetEase(Ease.InOutSine).OnComplete(delegate
					{
						this.BeginNextLevel();
					}).OnUpdate(delegate
					{
						this.UpdateGaugeInstant();
					});
				}
				else
				{
					this.twe = DOTween.To(() => this.currentDust, delegate(long x)
					{
						this.currentDust = x;
					}, this.targetDust, 0.3f).SetEase(Ease.InOutSine).OnComplete(this.FinishUpdateGauge).OnUpdate(delegate
					{
						this.UpdateGaugeInstant();
					});
				}
			}
		}
	}

	private void FinishUpdateGauge()
	{
		Master.caller.Call("finishUpdateDustGauge");
		this.twe = null;
		// Free candies are recomputed only when control was disabled, and then control is
		// re-enabled.
		if (!UIControl.canControl)
		{
			NewGamePlusShop.numFreeCandies = FPI.GetAmountOfFreeCandies();
		}
		UIControl.canControl = true;
	}

	private void BeginNextLevel()
	{
		this.busy = true;
		if (this.twe != null)
		{
			this.twe.Kill(false);
		}
		this.twe = null;
		this.dustLeft.transform.parent.gameObject.SetActive(false);
		this.gauge.DOSpriteColor(Color.white, 0.1f);
		// After a 0.2 second pause, the gauge, flashed white, drains from its level to zero over
		// half a second.
		this.twe = DOTween.To(() => this.currentDust, delegate(long x)
		{
			this.currentDust = x;
		}, 0L, 0.5f).SetDelay(0.2f).SetEase(Ease.InQuad).OnComplete(delegate
		{
			this.BeginNextLevelFinish();
		}).OnUpdate(delegate
		{
			this.UpdateGaugeInstant();
		});
		AudioController.Play("Toto_powerup_appear_000");
		// "newLevel" is broadcast at the start of the drain, before BeginNextLevelFinish updates
		// the save.
		Master.caller.Call("newLevel");
	}

	private void BeginNextLevelFinish()
	{
		if (this.isTimeAttack)
		{
			SaveObject.Get<Progress>().timeAttackTotalPoints -= ShopStats.PointsNeededTimeAttack((int)SaveObject.Get<Progress>().timeAttackTotalLevel);
			SaveObject.Get<Progress>().timeAttackTotalLevel += 1L;
			// Reaching level 6 and level 4 each unlock something once, guarded by saved flags, and
			// queue a popup.
			if ((int)SaveObject.Get<Progress>().timeAttackTotalLevel >= 6 && !SaveObject.Get<Progress>().opponents6Available)
			{
				SaveObject.Get<Progress>().opponents6Available = true;
				UI.Get<UIBBPopup>("pop_forDebrief", true).Show("unlock opponents 5 title", "op fly title", "unlock opponents 6 desc", "ui_icon_large_opponent_fly", null, null);
			}
			MissionMaster2.Set("timeAttackComplete", (int)SaveObject.Get<Progress>().timeAttackTotalLevel);
			if ((int)SaveObject.Get<Progress>().timeAttackTotalLevel >= 4 && !SaveObject.Get<Progress>().gummyBoostAvailable)
			{
				SaveObject.Get<Progress>().gummyBoostAvailable = true;
				UI.Get<UIBBPopup>("pop_forDebrief", true).Show("bb gummyboost unlock", "bb gummyboost title", "bb gummyboost desc", "ui_icon_large_bb_gummyspeed", null, null);
			}
		}
		// The shown level advances only here, after the drain, so the count label changes together
		// with the candy animation.
		this.currentLevel++;
		this.gauge.color = this.originalColor;
		this.dustLeft.transform.parent.gameObject.SetActive(true);
		this.busy = false;
		Tweener countScaleTween = null;
		Vector3 originalPos = base.transform.position;
		// The bar nudges 30 units left during the award and eases back to its starting x when the
		// last candy lands.
		base.transform.DOMoveX(base.transform.position.x - 30f, 0.15f, false).SetEase(Ease.OutQuart);
		// With the dc flag, two candies fly in 9 frames apart and the count grows by two; for
		// example, currentLevel 3 and levelsToRemove 1 show 4 and then 5.
		if (SaveObject.Get<KongStats>().dc)
		{
			GameObject candy = Puppet.instantiate("candyForBar");
			candy.transform.parent = base.transform;
			candy.GetComponent<CandyForBar>().Go(delegate
			{
				this.numCandies.text = UI.spacify(this.currentLevel * 2 - this.levelsToRemove - 1);
				countScaleTween = this.numCandies.transform.parent.DOScale(1f, 0.2f);
				this.numCandies.transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
			});
			PuppetMaster.WaitToDo(delegate
			{
				candy = Puppet.instantiate("candyForBar");
				candy.transform.parent = base.transform;
				candy.GetComponent<CandyForBar>().Go(delegate
				{
					this.numCandies.text = UI.spacify(this.currentLevel * 2 - this.levelsToRemove);
					this.numCandies.transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
					this.numCandies.transform.parent.DOScale(1f, 0.2f);
					// The first candy ever awarded shows a popup and resumes the gauge only after
					// "finishedPopup", removing that listener once it is used; otherwise the gauge
					// resumes after 20 frames.
					if ((int)SaveObject.Get<Progress>().candiesTotal + (int)SaveObject.Get<Progress>().timeAttackTotalLevel <= 1)
					{
						PuppetMaster.WaitToDo(delegate
						{
							UI.GetPage("pop_candyReceived", true).Show(false, false);
						}, 15, null, GameState.None, 0, UpdatePhase.Update);
						PuppetMaster.CancelWaitToDo("canContinueShotgun", GameState.None);
						Master.caller.Listen("finishedPopup", delegate
						{
							PuppetMaster.WaitToDo(delegate
							{
								this.UpdateGauge(this.targetLevel, this.levelsToRemove, this.targetDust, false);
								Master.caller.CancelListen("finishedPopup");
							}, 20, null, GameState.None, 0, UpdatePhase.Update);
						});
					}
					else
					{
						PuppetMaster.WaitToDo(delegate
						{
							this.UpdateGauge(this.targetLevel, this.levelsToRemove, this.targetDust, false);
						}, 20, null, GameState.None, 0, UpdatePhase.Update);
					}
					base.transform.DOMoveX(originalPos.x, 0.25f, false).SetEase(Ease.OutBack);
					if (base.transform.Find("x2") != null)
					{
						base.transform.Find("x2").localScale = new Vector3(0f, 0f, 0f);
						base.transform.Find("x2").DOScale(1.5f, 0.4f).SetEase(Ease.OutBack);
						base.transform.Find("x2").DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(1f);
						AudioController.Play("BB3_SFX_Card_Flip_Celebration_03");
						Puppet.instantiate("ui/cardSparkles", this.numCandies.transform.position - new Vector3(0f, 0f, 70f));
					}
				});
				countScaleTween.Kill(false);
			}, 9, null, GameState.None, 0, UpdatePhase.Update);
		}
		else
		{
			GameObject candy = Puppet.instantiate("candyForBar");
			candy.transform.parent = base.transform;
			candy.GetComponent<CandyForBar>().Go(delegate
			{
				this.numCandies.text = UI.spacify(this.currentLevel - this.levelsToRemove);
				this.numCandies.transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
				if ((int)SaveObject.Get<Progress>().candiesTotal + (int)SaveObject.Get<Progress>().timeAttackTotalLevel <= 1)
				{
					PuppetMaster.WaitToDo(delegate
					{
						UI.GetPage("pop_candyReceived", true).Show(false, false);
					}, 15, null, GameState.None, 0, UpdatePhase.Update);
					PuppetMaster.CancelWaitToDo("canContinueShotgun", GameState.None);
					Master.caller.Listen("finishedPopup", delegate
					{
						PuppetMaster.WaitToDo(delegate
						{
							this.UpdateGauge(this.targetLevel, this.levelsToRemove, this.targetDust, false);
							Master.caller.CancelListen("finishedPopup");
						}, 20, null, GameState.None, 0, UpdatePhase.Update);
					});
				}
				else
				{
					PuppetMaster.WaitToDo(delegate
					{
						this.UpdateGauge(this.targetLevel, this.levelsToRemove, this.targetDust, false);
					}, 20, null, GameState.None, 0, UpdatePhase.Update);
				}
				this.numCandies.transform.parent.DOScale(1f, 0.2f);
				base.transform.DOMoveX(originalPos.x, 0.25f, false).SetEase(Ease.OutBack);
			});
		}
	}

	private void UpdateOnlyGauge()
	{
		long needed = ShopStats.DustNeeded(this.currentLevel - this.timeAttackRemove);
		if (this.isTimeAttack)
		{
			needed = ShopStats.PointsNeededTimeAttack((int)SaveObject.Get<Progress>().timeAttackTotalLevel);
		}
		// The fill is truncated to thousandths in integer math: 250 of 1000 gives 250000/1000 =
		// 250, and then 0.25.
		float fill = this.currentDust * 1000L / needed / 1000f;
		this.gauge.clipTopRight = new Vector2(fill, 1f);
		if (this.isTimeAttack)
		{
			this.dustLeft.text = LocalizationManager.GetTermTranslation("timeattacklvl") + SaveObject.Get<Progress>().timeAttackTotalLevel;
		}
		else
		{
			// Outside time attack the label shows the dust still needed; in time attack it shows
			// the level.
			this.dustLeft.text = UI.spacify(needed - this.currentDust) + " " + LocalizationManager.GetTermTranslation("time travel exp bar desc");
		}
	}

	private void UpdateGaugeInstant()
	{
		if (SaveObject.Get<KongStats>().dc)
		{
			// The count matches the award animation: two per level with dc, otherwise one, minus
			// levelsToRemove.
			this.numCandies.text = UI.spacify(this.currentLevel * 2 - this.levelsToRemove);
		}
		else
		{
			this.numCandies.text = UI.spacify(this.currentLevel - this.levelsToRemove);
		}
		this.UpdateOnlyGauge();
	}

	internal void UpdateLevel(int numFreeCandies)
	{
		// Shows a given number directly, bypassing the level arithmetic.
		this.numCandies.text = UI.spacify(numFreeCandies);
	}

	private tk2dClippedSprite gauge;

	private tk2dTextMesh dustLeft;

	private tk2dTextMesh numCandies;

	/// <summary>
	/// currentLevel and currentDust are what the bar shows; targetLevel and targetDust are where it
	/// is heading.
	/// </summary>
	private int currentLevel;

	private long currentDust;

	private int targetLevel;

	private long targetDust;

	private int levelsToRemove;

	/// <summary>
	/// True from the start of a level-up drain until the candy award begins.
	/// </summary>
	private bool busy;

	private Tweener twe;

	private Color originalColor;

	public bool isTimeAttack;

	/// <summary>
	/// The saved time-attack level, subtracted from currentLevel when looking up the regular dust
	/// requirement.
	/// </summary>
	private int timeAttackRemove;
}
