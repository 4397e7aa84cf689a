/*
 * Runs a special character state in which the character stands on a spawned ManboyLog, jumps on
 * mouse press and release, and is snapped onto the log's top edge whenever it comes down. Ending
 * the state needs two events, a failure signal and a fixed-delay timer, and the actual finish
 * waits until the character is on the ground. After OnSucceed reports success, a grid update
 * scrolls and spawns columns of coins along a wandering path. Timers then stop the spawning and
 * end the state, bursting the log with the gold total gathered through ReceiveGolds. OnFinish
 * cancels the named timers, controls and listeners, and applies exit boosts that depend on success
 * and grounding.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MainCharStateManboy : MainCharState
{
	/// <summary>
	/// The x value is the spacing between spawned coin columns, and the y value is the spacing
	/// between the eight row slots.
	/// </summary>
	private Vector2 gridDimensions = new Vector2(100f, 100f);

	public static float curNumStomp;

	public static float numStompToWin = 25f;

	/// <summary>
	/// Each GridUpdate call subtracts this from gridPosition and adds it to spawnPos.
	/// </summary>
	public static float gridSpeed = 20f;

	private bool midAnim;

	private bool lastStomp;

	private float rot;

	private int cooldownChangeRot;

	private bool succeeded;

	private bool landedYet;

	private float vR;

	private float vRot;

	private FakeCollider balloonCol;

	private AudioObject aud;

	private bool wasIn;

	private bool onGround;

	private bool jumping;

	private bool tryingToJumpInput;

	private bool tryingToJump;

	private ManboyLog myLog;

	private bool beginning;

	private int successes;

	private float amountReceived;

	private bool finishing;

	private bool finishingSpawn;

	private float gridPosition;

	private int idealHeight;

	private bool spawnImportant;

	private float spawnPos;

	private float order;

	private bool failed;

	private bool timeUpFinished;

	/// <summary>
	/// Gives the character's resting y on the log as the log's top minus a per-character offset.
	/// For example, a top of 300 gives 281 for bison, 275 for pineapple, 297 for pollo and 230 for
	/// any other character.
	/// </summary>
	private float logLandHeight
	{
		get
		{
			float topHeight = myLog.topHeight;
			if (MainCharState.myChar.isBison)
			{
				topHeight -= 19f;
			}
			else if (MainCharState.myChar.isPineapple)
			{
				topHeight -= 25f;
			}
			else if (MainCharState.myChar.isPollo)
			{
				topHeight -= 3f;
			}
			else
			{
				topHeight -= 70f;
			}
			return topHeight;
		}
	}

	private bool isDangerousRotation
	{
		get
		{
			return false;
		}
	}

	public override void OnStart()
	{
		ManboyBonus.numDiamonds = 0;
		finishing = false;
		finishingSpawn = false;
		failed = false;
		timeUpFinished = false;
		base.OnStart();
		successes = 0;
		MissionMaster2.Call("startSpecial");
		AudioController.Play("BB3_SFX_Cactus_Activate");
		vRot = vR = 0f;
		amountReceived = 0f;
		MainCharState.myChar.maybeTooMuchCurrency = true;
		curNumStomp = 0f;
		MainCharState.myChar.groundHeightMod = 75f;
		MainCharState.myChar.col.radius = 80f;
		MainCharState.myChar.inNormalState = false;
		MainCharState.myChar.playAnim("burglar", true);
		MainCharState.myChar.stopVerticalFor(1);
		succeeded = false;
		landedYet = false;
		spawnPos = 0f;
		// The click control is removed so presses reach only the jump controls, which are
		// registered after a delay of 10.
		MainCharState.pup.UnRegisterControl("click");
		MainCharState.pup.WaitToDo(RegisterControls, 10, "registerControls");
		// This timer is one half of the end handshake; the "manboyFailure" listener below is the
		// other half.
		MainCharState.pup.WaitToDo(OnFailureTimeUp, 160, "finishTimeUp");
		GameMaster.caller.Listen("manboyFailure", OnFailure);
		GameHelper.instance.shaker.Shock(0.5f, new Vector2(120f, 120f), 15);
		GameHelper.instance.spawnParticles(MainCharState.myChar, "enemies/02_particles/BurglarPart", 0f, 0f, 0f, 12f, false);
		MainCharState.pup.WaitToDo(delegate
		{
			Puppet.instantiate("enemies/02_particles/BurglarPartGummy", MainCharState.myChar.transform.position + new Vector3(0f, -40f, 0f)).GetComponent<EnemyVictim>().Start2(false, true, false, false);
		}, 2);
		Puppet.instantiate("enemies/ManboyTotem", MainCharState.myChar.transform.position).GetComponent<ManboySpilledItem>().SetupSpill(1);
		Puppet.instantiate("enemies/ManboyTotem", MainCharState.myChar.transform.position).GetComponent<ManboySpilledItem>().SetupSpill(2);
		Puppet.instantiate("enemies/ManboyTotem", MainCharState.myChar.transform.position).GetComponent<ManboySpilledItem>().SetupSpill(3);
		if (!SaveObject.Get<Progress>().hasSeenBandit)
		{
			MainCharState.pup.WaitToDo(delegate
			{
				UI.GetPage("pop_tutoBandit").Show(false);
			}, 15);
			// The flag is saved at once, before the delayed popup shows, so the tutorial appears a
			// single time.
			SaveObject.Get<Progress>().hasSeenBandit = true;
		}
		MainCharState.myChar.ZoomTo(0.8f, 0.55f, 0f, Ease.OutQuad);
		MainCharState.myChar.zoomLocked = true;
	}

	/// <summary>
	/// failed and timeUpFinished form a two-way handshake: whichever of the timer and the failure
	/// signal arrives second calls TimeUp, and the first only sets its flag. For example, a failure
	/// at delay 100 and the timer at 160 give TimeUp at 160.
	/// </summary>
	private void OnFailureTimeUp()
	{
		if (failed)
		{
			TimeUp();
		}
		else
		{
			timeUpFinished = true;
		}
	}

	private void OnFailure()
	{
		if (timeUpFinished)
		{
			TimeUp();
		}
		else
		{
			failed = true;
		}
	}

	/// <summary>
	/// If the character is airborne, only the finishing flag is set, and RunUpdate calls Finish on
	/// the next landing.
	/// </summary>
	private void TimeUp()
	{
		if (onGround)
		{
			Finish();
		}
		else
		{
			finishing = true;
		}
	}

	/// <summary>
	/// beginning blocks landing in OnUpdate until JumpUpdate sees vY drop below zero. Meanwhile
	/// jumping holds vY at 35 for a delay of 7.
	/// </summary>
	private void LandInTime()
	{
		beginning = true;
		jumping = true;
		MainCharState.pup.WaitToDo(delegate
		{
			jumping = false;
		}, 7, "jumpend");
	}

	internal void InstantiateLog(Transform myRotationClip, float vr)
	{
		// The log is placed 1.2 below the character's z, at the clip's x and y.
		myLog = Puppet.instantiate("enemies/ManboyLog", new Vector3(myRotationClip.position.x, myRotationClip.position.y, MainCharState.myChar.z - 1.2f)).GetComponent<ManboyLog>();
		myLog.SetupBegin(vr);
		LandInTime();
	}

	private void RegisterControls()
	{
		// OnFinish unregisters these two controls by the keys "clickUp" and "clickDown".
		MainCharState.pup.RegisterControl(InputPhase.Down, ControllerButton.MouseLeft, JumpBegin, "clickUp", 30, 15);
		MainCharState.pup.RegisterControl(InputPhase.Up, ControllerButton.MouseLeft, JumpRelease, "clickDown", 30, 15);
	}

	private void JumpRelease()
	{
		// Releasing while rising halves the upward speed, so a short press gives a short hop; for
		// example, vY 35 becomes 17.5.
		if (tryingToJumpInput && MainCharState.myChar.vY > 0f)
		{
			MainCharState.myChar.vY *= 0.5f;
		}
		tryingToJumpInput = false;
		jumping = false;
		MainCharState.pup.CancelWaitToDo("jumpend");
		tryingToJump = false;
	}

	/// <summary>
	/// A jump starts only from the ground, but tryingToJump is set regardless. OnUpdate retries
	/// JumpBegin on every airborne update while it stays set, so holding the button jumps again
	/// right after landing.
	/// </summary>
	private void JumpBegin()
	{
		if (onGround)
		{
			onGround = false;
			jumping = true;
			tryingToJumpInput = true;
			MainCharState.pup.WaitToDo(JumpEnd, 12, "jumpend");
		}
		tryingToJump = true;
	}

	private void JumpEnd()
	{
		jumping = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// The grounded path runs only at or below the log top (or already grounded), with no held
		// jump, no buffered press, no upward speed and no start-up phase.
		if ((MainCharState.myChar.y <= logLandHeight || onGround) && !jumping && !tryingToJump && MainCharState.myChar.vY <= 0f && !beginning)
		{
			RunUpdate();
		}
		else
		{
			if (MainCharState.myChar.vY > 0f)
			{
				onGround = false;
			}
			if (tryingToJump)
			{
				tryingToJump = false;
				JumpBegin();
			}
			JumpUpdate();
			// Predicts the next position with vY times timeScale and snaps early so the character
			// does not pass through the log. For example, y 310, vY -20, timeScale 1 and land
			// height 300 give 290 ≤ 300, so it snaps to 300.
			if (MainCharState.myChar.y + MainCharState.myChar.vY * MainCharState.myChar.time.timeScale <= logLandHeight && !jumping && !beginning)
			{
				RunUpdate();
			}
		}
		// A constant speed boost is added on every update, scaled by timeScale.
		MainCharState.myChar.generalSpeed += GummyStats.manboyConstantBoost * MainCharState.myChar.time.timeScale;
	}

	/// <summary>
	/// While jumping, vY is fixed at 35. Otherwise gravity removes 1.25 per update, down to a floor
	/// of -50, so a fall from 35 reaches zero after 28 updates.
	/// </summary>
	private void JumpUpdate()
	{
		if (jumping)
		{
			MainCharState.myChar.vY = 35f;
		}
		else
		{
			MainCharState.myChar.vY -= 1.25f;
			if (MainCharState.myChar.vY < -50f)
			{
				MainCharState.myChar.vY = -50f;
			}
		}
		if (MainCharState.myChar.vY < 0f)
		{
			beginning = false;
		}
		MainCharState.myChar.playAnim("burglarJump", false);
	}

	private void RunUpdate()
	{
		// A pending finish is resolved on landing, before any snapping.
		if (finishing)
		{
			if (succeeded)
			{
				FinishSuccess();
			}
			else
			{
				Finish();
			}
		}
		else
		{
			if (!onGround)
			{
				// The jump tween is cancelled only on the transition from air to ground.
				MainCharState.pup.CancelTween("jumpUp");
			}
			tryingToJumpInput = false;
			landedYet = true;
			onGround = true;
			MainCharState.myChar.y = logLandHeight;
			MainCharState.myChar.vY = 0f;
			if (isDangerousRotation)
			{
				HitBranch();
			}
			MainCharState.myChar.playAnim("burglar", false);
		}
	}

	private void HitBranch()
	{
		MainCharState.myChar.QuitSpecial();
	}

	private void Finish()
	{
		if (myLog != null)
		{
			// The 30 upward kick and the log's TimeUp apply only while a log is held. Clearing
			// myLog makes EndLog in OnFinish skip it.
			MainCharState.myChar.vY = 30f;
			myLog.TimeUp();
			myLog = null;
		}
		MainCharState.myChar.QuitSpecial();
	}

	private void OnGummyStompGoalEscaped()
	{
		MainCharState.myChar.QuitSpecial();
	}

	/// <summary>
	/// Clicks matter only while stomping. Once Success has set midAnim, a click ends stomping and,
	/// if stomping is allowed, finishes the state and stomps. Otherwise it lowers groundHeightMod
	/// from 75 to 40, and OnLand's timer puts 75 back.
	/// </summary>
	public override void OnClick()
	{
		base.OnClick();
		if (!MainCharState.myChar.stomping)
		{
			return;
		}
		if (midAnim)
		{
			MainCharState.myChar.stomping = false;
			if (MainCharState.myChar.canStomp)
			{
				Finish();
				MainCharState.myChar.Stomp();
			}
		}
		else
		{
			MainCharState.myChar.groundHeightMod = 40f;
		}
	}

	public override void OnFinish()
	{
		// The log is burst or timed out first, using succeeded, before the flags and timers are
		// torn down.
		EndLog();
		MainCharState.myChar.zoomLocked = false;
		MainCharState.pup.CancelWaitToDo("focus");
		MainCharState.pup.CancelWaitToDo("jumpingForLong");
		MainCharState.pup.CancelWaitToDo("canJumpDelay");
		MainCharState.pup.CancelTween("jumpUp");
		MainCharState.pup.UnRegisterControl("clickUp");
		MainCharState.pup.UnRegisterControl("clickDown");
		MainCharState.pup.CancelWaitToDo("moveuptabarnak2");
		MainCharState.pup.CancelWaitToDo("moveuptabarnak1");
		MainCharState.pup.CancelWaitToDo("jumpend");
		MainCharState.pup.CancelWaitToDo("quitSpecial2");
		MainCharState.pup.CancelWaitToDo("registerControls");
		MainCharState.pup.CancelWaitToDo("burstOpenSafe");
		MainCharState.pup.SetUpdate(null, "updateGrid");
		MainCharState.pup.CancelWaitToDo("finishTimeUp");
		base.OnFinish();
		GameMaster.caller.CancelListen("manboyFailure", OnFailure);
		GameMaster.caller.CancelListen("endManboy", TimeUpSuccess);
		MainCharState.myChar.stomping = false;
		MissionMaster2.Call("specialFinished");
		MainCharState.myChar.col.offset.x = 0f;
		MainCharState.myChar.UnFocusOnBurrito(1f, 0.5f);
		if (aud != null)
		{
			aud.Stop();
			aud = null;
		}
		// Every exit boost passes forceBoost, because this class's overrides drop unforced boosts.
		// A success gives a full vertical boost when grounded, with a minimum bounce of 34 to 36,
		// plus a third of the horizontal boost. A grounded failure gives 15% of the vertical
		// boost.
		if (succeeded)
		{
			if (onGround)
			{
				receiveVerticalBoost(GummyStats.manboyVertical, Random.Range(34, 37), true, true);
			}
			receiveHorizontalBoost(GummyStats.manboyHorizontal * 0.33f, 0.33f, true);
		}
		else if (onGround)
		{
			receiveVerticalBoost(GummyStats.manboyVertical * 0.15f, Random.Range(10, 13), false, true);
		}
		StopControlFor(10);
		MainCharState.pup.CancelWaitToDo("quitSpecial");
		MainCharState.pup.CancelWaitToDo("putGroundHeightBack");
		MainCharState.pup.CancelWaitToDo("sound2");
		MainCharState.myChar.infiniteStomp = false;
		MainCharState.pup.CancelTween("slipAnim");
		MainCharState.myChar.transform.rotation = new Quaternion();
		MainCharState.myChar.maybeTooMuchCurrency = false;
		MainCharState.pup.WaitToDo(MainCharState.myChar.CheckIfFinishedOnDoor, 3);
	}

	private void EndLog()
	{
		if (myLog == null)
		{
			return;
		}
		if (succeeded)
		{
			myLog.TotemBurst(amountReceived);
		}
		else
		{
			myLog.TimeUp();
		}
		myLog = null;
	}

	/// <summary>
	/// Horizontal boosts of 5 or less are dropped unless forced; for example, 4 is ignored and 6
	/// passes.
	/// </summary>
	public override void receiveHorizontalBoost(float horizontalBoost, float strugglHelpPercent = 0.5f, bool forceBoost = false)
	{
		if (horizontalBoost > 5f || forceBoost)
		{
			base.receiveHorizontalBoost(horizontalBoost, strugglHelpPercent, forceBoost);
		}
	}

	public override void Success()
	{
		// midAnim is set only here in this class, so only the first call while it is false takes
		// effect. It locks control for a delay of 25.
		if (!midAnim)
		{
			MainCharState.myChar.infiniteStomp = false;
			MainCharState.canControl = false;
			MainCharState.pup.WaitToDo(delegate
			{
				MainCharState.canControl = true;
			}, 25);
			midAnim = true;
			base.Success();
		}
	}

	/// <summary>
	/// Fades out any playing clip over 0.15 while fading in the new one.
	/// </summary>
	private void sound2()
	{
		if (aud != null)
		{
			aud.FadeOut(0.15f);
		}
		aud = AudioController.Play("BB3_SFX_Cactus_Reward_Blast_end");
		aud.FadeIn(0.15f);
	}

	public override bool IsAnimOk(string anim)
	{
		return anim == "burglar" || anim == "burglarJump";
	}

	public override void BounceOnGround()
	{
		// Integer Random.Range excludes its upper bound, so the rebound input is 18 to 21.
		MainCharState.myChar.vY = MainCharState.myChar.calcFinalRebound(Random.Range(18, 22));
	}

	public override void receiveVerticalBoost(float boost, float minBounce = 18f, bool isBigBoost = false, bool forceBoost = false, float bounceAbsorb = 0f)
	{
		// Unforced vertical boosts are ignored in this state.
		if (forceBoost)
		{
			base.receiveVerticalBoost(boost, minBounce, isBigBoost, forceBoost, bounceAbsorb);
		}
	}

	public override void OnLandOnGummy(BasicEnemy enem)
	{
	}

	public override void OnLand()
	{
		// The stomp cooldown applies on every landing. The bounce, explosion and shake apply only
		// when the character is controllable and not mid-animation.
		MainCharState.myChar.StompCooldown(3);
		if (MainCharState.canControl && !midAnim)
		{
			if (!MainCharState.myChar.stomping || !MainCharState.myChar.wasStomping)
			{
				// The bounce is skipped only when the character is stomping now and was stomping
				// before.
				BounceOnGround();
			}
			base.OnLand();
			MainCharState.myChar.StompExplosion();
			GameHelper.instance.shaker.Shock(0.2f, new Vector2(40f, 30f), 18);
			MainCharState.pup.WaitToDo(delegate
			{
				MainCharState.myChar.groundHeightMod = 75f;
			}, 3, "putGroundHeightBack");
		}
	}

	public override void OnDoor()
	{
		MainCharState.myChar.receiveVerticalBoost(GummyStats.manboyVertical * 0.33f, Random.Range(22, 25), false, true);
		MainCharState.myChar.receiveHorizontalBoost(GummyStats.manboyHorizontal * 0.33f, 0.5f, true);
		// Like EndLog, except that a failed log gets OnDoor instead of TimeUp. The grid spawning
		// also stops here.
		if (myLog != null)
		{
			if (succeeded)
			{
				myLog.TotemBurst(amountReceived);
			}
			else
			{
				myLog.OnDoor();
			}
			myLog = null;
		}
		MainCharState.pup.SetUpdate(null, "updateGrid");
		base.OnDoor();
	}

	internal void AcquireTotemPiece(ManboySpilledItem manboySpilledItem)
	{
		manboySpilledItem.GetDestroyed();
	}

	public void OnSucceed()
	{
		succeeded = true;
		AudioController.Play("__BB3_SFX_Chest_Burst");
		MainCharState.pup.WaitToDo(delegate
		{
			MainCharState.myChar.zoomLocked = false;
			MainChar.instance.FocusOnBoulder(0.45f, 0.2f);
			MainCharState.pup.WaitToDo(ExplodeMagic, 17, "focus");
		}, 10, "focus");
		// Tweens the shown distance to 2200 over 0.6 seconds, after a 0.385-second delay. The
		// value is set to 0 on the next line, before the delay ends.
		MainCharState.pup.Tween("explodeMagic", new Tween[] { DOTween.To(() => ManboyBonus.shownDistance, delegate(float x)
		{
			ManboyBonus.shownDistance = x;
		}, 2200f, 0.6f).SetEase(Ease.Linear).SetDelay(0.385f) });
		ManboyBonus.shownDistance = 0f;
		gridPosition = 0f;
		idealHeight = Random.Range(0, 8);
		MainCharState.pup.SetUpdate(GridUpdate, "updateGrid");
		// Each of these timers sets spawnImportant, so the next coin spawned is the important
		// kind.
		MainCharState.pup.WaitToDo(delegate
		{
			spawnImportant = true;
		}, Random.Range(40, 45), "wait1");
		MainCharState.pup.WaitToDo(delegate
		{
			spawnImportant = true;
		}, Random.Range(55, 55 + Mathf.Min((int)SaveObject.Get<Progress>().manboy, 3) * 8), "wait2");
		if ((int)SaveObject.Get<Progress>().manboy > 3)
		{
			MainCharState.pup.WaitToDo(delegate
			{
				spawnImportant = true;
			}, Random.Range(85, 100));
		}
		if (SaveObject.Get<Progress>().timeAttackOpen)
		{
			MainCharState.myChar.ReceiveTimeAttack(Vector3.zero);
		}
		MainCharState.pup.WaitToDo(delegate
		{
			AudioController.Play("BB3_SFX_Punch_Punch");
		}, 6);
		MainCharState.pup.WaitToDo(ExplodeDoor, 12, "burstOpenSafe");
		// Spawning ends at 70 plus 10 times progress, and the forced success at 300 plus 10 times
		// progress; progress 2 gives 90 and 320.
		MainCharState.pup.WaitToDo(TimeUp1, 70 + (int)SaveObject.Get<Progress>().manboy * 10, "quitSpecial");
		MainCharState.pup.WaitToDo(TimeUpSuccess, 300 + (int)SaveObject.Get<Progress>().manboy * 10, "quitSpecial2");
	}

	private void ExplodeDoor()
	{
		if (myLog != null)
		{
			myLog.playAnim("open", true);
			GameHelper.instance.spawnParticles(myLog.myTotem.transform, "enemies/02_particles/BurglarSafeDoorPart", 0f, 0f, 12f, 12f, false);
			GameHelper.instance.shaker.Shock(0.7f, new Vector2(150f, 150f), 15);
			GameMaster.caller.Call("doorExplosion");
			Puppet.instantiate("MainCharEffects/boucaneBurstSafe", myLog.myTotem.transform.position);
		}
	}

	private void ExplodeMagic()
	{
		MainCharState.myChar.UnFocusOnBurrito2(0.8f, 0.3f);
	}

	/// <summary>
	/// gridPosition falls and spawnPos rises by gridSpeed on each update, and a column is spawned
	/// each time the gap is crossed. From 0 and 0, the first update moves to -20, wraps to 80 and
	/// spawns there. Once spawnPos stops at 2000, a column appears every 5 updates (100 / 20).
	/// </summary>
	private void GridUpdate()
	{
		gridPosition -= gridSpeed;
		while (gridPosition < spawnPos)
		{
			gridPosition += gridDimensions.x;
			SpawnCoinsRow(gridPosition);
		}
		if (spawnPos < 2000f)
		{
			spawnPos += gridSpeed;
		}
	}

	private void SpawnCoinsRow(float offset)
	{
		// Each column gets the path row, one neighbour and possibly one random row, for two or
		// three rows in total. The drift below can push idealHeight to -1 or 8, and the next call
		// clamps it back.
		List<int> rows = new List<int>();
		// Keeps the path inside rows 0 to 7, and its neighbour row with it.
		if (idealHeight <= 0)
		{
			idealHeight = 0;
		}
		if (idealHeight >= 7)
		{
			idealHeight = 7;
		}
		rows.Add(idealHeight);
		// && binds before ||, so the row above is chosen on a coin flip below row 7, and always at
		// row 0.
		if (Random.value > 0.5f && idealHeight < 7 || idealHeight == 0)
		{
			rows.Add(idealHeight + 1);
		}
		else
		{
			rows.Add(idealHeight - 1);
		}
		// The chance of moving up falls with height: 80% at row 0 and 27.5% at row 7. This pulls
		// the path toward the middle.
		if (Random.value > idealHeight * 0.075f + 0.2f)
		{
			idealHeight++;
		}
		else
		{
			idealHeight--;
		}
		int randomRow = Random.Range(0, 8);
		if (!rows.Contains(randomRow))
		{
			rows.Add(randomRow);
		}
		int i = rows.Count;
		while (i-- > 0)
		{
			// With time attack open, rows are skipped until an important coin is due, and then
			// that single coin is spawned and the method returns.
			if (SaveObject.Get<Progress>().timeAttackOpen && !spawnImportant)
			{
				continue;
			}
			// Rows 0 to 7 map to y values from -300 to 400.
			Vector2 coinPos = new Vector2(offset, -300f + rows[i] * gridDimensions.y);
			SpawnCoin(coinPos);
			if (SaveObject.Get<Progress>().timeAttackOpen)
			{
				return;
			}
			// Two extra coins are scattered 35 to 85 units from the centre, at angles 60 to 270
			// degrees apart. Only the second one can be flagged as the last coin.
			float angle = Random.value * 360f;
			Vector2 scatter = new Vector2(0f, Random.Range(35f, 85f));
			SpawnCoin(coinPos + GameMaster.Rotate(scatter, angle));
			angle += Random.Range(60f, 270f);
			scatter = new Vector2(0f, Random.Range(35f, 85f));
			SpawnCoin(coinPos + GameMaster.Rotate(scatter, angle), finishingSpawn);
		}
		// Once spawning is finishing, the grid update stops after this column.
		if (finishingSpawn)
		{
			MainCharState.pup.CancelUpdate("updateGrid");
		}
	}

	private void SpawnCoin(Vector2 pos, bool isLast = false)
	{
		GameObject coin;
		// An important spawn consumes the flag, so each timer yields one important coin. A z step
		// of order times 0.01 gives each coin its own depth; for example, the tenth coin is 0.1
		// deeper.
		if (spawnImportant)
		{
			spawnImportant = false;
			coin = Puppet.instantiate("enemies/ManboyImportantCash", new Vector3(pos.x, pos.y, MainChar.instance.transform.position.z + 19f + order * 0.01f));
		}
		else
		{
			coin = Puppet.instantiate("enemies/ManboyMinorCash", new Vector3(pos.x, pos.y, MainChar.instance.transform.position.z + 20f + order * 0.01f));
		}
		if (isLast)
		{
			MainCharState.pup.WaitToDo(delegate
			{
				coin.GetComponent<ManboyBonus>().isLast = true;
			}, 2);
		}
		order += 1f;
	}

	/// <summary>
	/// Stops spawning, cancels its own timer key, and listens for "endManboy", so either that event
	/// or the "quitSpecial2" timer calls TimeUpSuccess.
	/// </summary>
	private void TimeUp1()
	{
		finishingSpawn = true;
		MainCharState.pup.CancelWaitToDo("quitSpecial");
		GameMaster.caller.Listen("endManboy", TimeUpSuccess);
	}

	/// <summary>
	/// After a delay of 10, success and finishing are both set, and RunUpdate runs FinishSuccess on
	/// the next landing.
	/// </summary>
	private void TimeUpSuccess()
	{
		MainCharState.pup.WaitToDo(delegate
		{
			succeeded = true;
			finishing = true;
		}, 10);
	}

	private void FinishSuccess()
	{
		// The log bursts with the gold total before Finish runs, so Finish's own log branch is
		// skipped.
		receiveVerticalBoost(GummyStats.manboyVertical, 18f, true, true);
		if (myLog != null)
		{
			myLog.TotemBurst(amountReceived);
			myLog = null;
		}
		Finish();
	}

	public void ReceiveGolds(float amount)
	{
		amountReceived += amount;
	}
}
