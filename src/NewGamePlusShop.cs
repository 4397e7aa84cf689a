/*
 * Runs the new-game-plus shop page. On show it reloads four saved upgrade levels; a press of the
 * new-game button then spawns one flying candy per free candy, and each one adds a candy to a
 * spendable pool when it lands. The raise and lower handlers move single candies between that pool
 * and the four upgrade counts. UpdateAll redraws every stripe and slides and flips the new-game
 * button according to whether the pool is empty, while readyToShop keeps the stripe buttons locked
 * until the candies have arrived. With the pool empty, a press opens the confirm popup, and
 * ConfirmAndNewGamePlus writes the four counts back to Progress.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class NewGamePlusShop : UIPage
{
	/// <summary>
	/// Set by OnShow after StartShop has run; SpawnCandy routes each landed candy through this
	/// instance's AddAvailableCandy.
	/// </summary>
	public static NewGamePlusShop inst;

	/// <summary>
	/// Candies still waiting to be spawned; SpawnCandy counts it down to zero, one per call.
	/// </summary>
	public static int numFreeCandies;

	/// <summary>
	/// Candies currently in each upgrade; these four start from the saved Progress levels and are
	/// written back only by ConfirmAndNewGamePlus.
	/// </summary>
	private int numCandiesInTokenMult;

	private int numCandiesInStartingMoney;

	private int numCandiesInMoneyMult;

	private int numCandiesInOverclock;

	/// <summary>
	/// The unspent pool; the raise and lower handlers move one candy at a time between it and an
	/// upgrade count, so pool plus the four counts stays constant while shopping.
	/// </summary>
	public int numAvailableCandies;

	private Transform tokenMultStripe;

	private Transform startMoneyStripe;

	private Transform moneyMultStripe;

	private Transform overclockStripe;

	/// <summary>
	/// False from StartShop until the spawned candies have landed or no free candies exist; while
	/// false, every stripe button except possibly overclock's stays locked.
	/// </summary>
	private bool readyToShop;

	private UIButton newGameButton;

	/// <summary>
	/// Zero means "not yet cached", so OnShow reads the button's X only on the first show.
	/// </summary>
	private float originalPosition;

	private GameObject stage1;

	private GameObject stage2;


	private void OnShow(bool instant)
	{
		// Each show resets the button's rotation and restores its X and scale, because an earlier
		// visit may have left it slid to 158, half-rotated or scaled to (1, -1, -1).
		FPI.inst.updateDust(SaveObject.Get<Progress>().candyDust);

		newGameButton = UI.Get<UIButton>("bt_yesNewGamePlus");

		newGameButton.transform.localRotation = new Quaternion();

		// stage1 and stage2 are looked up only once, together with the cached X.
		if (originalPosition == 0f)
		{

			stage1 = newGameButton.transform.Find("stage1").gameObject;
			stage2 = newGameButton.transform.Find("stage2").gameObject;

			originalPosition = newGameButton.transform.localPosition.x;
		}
		else
		{
			Vector3 localPosition = newGameButton.transform.localPosition;
			localPosition.x = originalPosition;
			newGameButton.transform.localPosition = localPosition;
			newGameButton.transform.localScale = new Vector3(1f, 1f, 1f);
		}

		stage1.SetActive(true);
		stage2.SetActive(false);

		GetStripes();
		StartShop();
		inst = this;
		newGameButton.available = true;
		// Any pending candy giveaway is handed to FPI once the shop has been reset.
		if ((int)SaveObject.Get<Progress>().candyGiveaway > 0)
		{
			FPI.inst.GiveCandy();
		}
		SaveObject.Get<Progress>().timeTravelSeen = true;
		UI.Get("timeTravelUnwrap").gameObject.SetActive(true);
		UI.Get("readyToTimeTravel").gameObject.SetActive(false);
	}

	private void GetStripes()
	{
		tokenMultStripe = base.transform.Find("newGameTokenMult");
		startMoneyStripe = base.transform.Find("newGameStartMoney");
		moneyMultStripe = base.transform.Find("newGameMoneyMult");
		overclockStripe = base.transform.Find("newGameOverclock");
	}

	public void StartShop()
	{
		// Reloads all shop state. The pool starts at zero: candies become available only after
		// TransferCandies spawns them and they land.
		readyToShop = false;
		numFreeCandies = FPI.GetAmountOfFreeCandies();
		// Negative saved levels are clamped to zero so the lower buttons can never drive a count
		// below zero.
		numCandiesInOverclock = Mathf.Max(0, SaveObject.Get<Progress>().overclockLevel);
		numCandiesInMoneyMult = Mathf.Max(0, SaveObject.Get<Progress>().cashMultFromNewGameLevel);
		numCandiesInStartingMoney = Mathf.Max(0, SaveObject.Get<Progress>().startingCashLevel);
		numCandiesInTokenMult = Mathf.Max(0, SaveObject.Get<Progress>().tokenMultiplierLevel);
		numAvailableCandies = 0;
		tokenMultStripe.Find("lower").GetComponent<UIButton>().SetInvoke(LowerTokenMult);
		tokenMultStripe.Find("raise").GetComponent<UIButton>().SetInvoke(RaiseTokenMult);
		startMoneyStripe.Find("lower").GetComponent<UIButton>().SetInvoke(LowerStartMoney);
		startMoneyStripe.Find("raise").GetComponent<UIButton>().SetInvoke(RaiseStartMoney);
		moneyMultStripe.Find("lower").GetComponent<UIButton>().SetInvoke(LowerMoneyMult);
		moneyMultStripe.Find("raise").GetComponent<UIButton>().SetInvoke(RaiseMoneyMult);
		overclockStripe.Find("lower").GetComponent<UIButton>().SetInvoke(LowerOverclock);
		overclockStripe.Find("raise").GetComponent<UIButton>().SetInvoke(RaiseOverclock);
		// With readyToShop false and an empty pool, UpdateAll leaves the button shader off and
		// locks the stripe buttons.
		UpdateDust(true);
		UpdateAll();
		SaveObject.Get<Progress>().timeTravelSeen = true;
		FPI.inst.CheckForPopupsAndFingers();
	}

	public void UpdateDust(bool instant = true)
	{
		tk2dTextMesh label = base.transform.Find("candidustZone/centerMe1/candyMultiplier").GetComponent<tk2dTextMesh>();
		// Shows multiplier, this game's dust and their product; e.g. a multiplier of 3 and 40 dust
		// give 120.
		label.text = UI.spacify((int)CharacterStats.currentTokenMultiplier);
		label = base.transform.Find("candidustZone/CenterMe2/candyBase").GetComponent<tk2dTextMesh>();
		label.text = UI.spacify(SaveObject.Get<Progress>().candyDustThisGame);
		label = base.transform.Find("candidustZone/CenterMe3/candyProduct").GetComponent<tk2dTextMesh>();
		label.text = UI.spacify(SaveObject.Get<Progress>().candyDustThisGame * (int)CharacterStats.currentTokenMultiplier);
		// When not instant, the base label pops from 1.5 scale back to 1 over 0.2 seconds.
		if (!instant)
		{
			base.transform.Find("candidustZone/CenterMe2/candyBase").localScale = new Vector3(1.5f, 1.5f, 1f);
			base.transform.Find("candidustZone/CenterMe2/candyBase").DOScale(1f, 0.2f).SetEase(Ease.OutBack);
		}
		UI.Get<CandyBar>("CandyBarInShop").UpdateGauge(FPI.GetAmountOfCandiesRaw(), FPI.amountOfAssignedCandies, SaveObject.Get<Progress>().candyDust, instant);
	}

	/// <summary>
	/// Each raise takes one candy from the pool and each lower gives one back; a click that fails
	/// its guard still calls UpdateAll.
	/// </summary>
	private void RaiseOverclock(UIItem item)
	{
		if (numAvailableCandies > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInOverclock++;
			numAvailableCandies--;
		}
		UpdateAll();
	}

	private void LowerOverclock(UIItem item)
	{
		// Requires at least one candy in this upgrade, so the count never goes below zero.
		if (numCandiesInOverclock > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInOverclock--;
			numAvailableCandies++;
		}
		UpdateAll();
	}

	private void RaiseMoneyMult(UIItem item)
	{
		if (numAvailableCandies > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInMoneyMult++;
			numAvailableCandies--;
		}
		UpdateAll();
	}

	private void LowerMoneyMult(UIItem item)
	{
		if (numCandiesInMoneyMult > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInMoneyMult--;
			numAvailableCandies++;
		}
		UpdateAll();
	}

	private void RaiseStartMoney(UIItem item)
	{
		if (numAvailableCandies > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInStartingMoney++;
			numAvailableCandies--;
		}
		UpdateAll();
	}

	private void LowerStartMoney(UIItem item)
	{
		if (numCandiesInStartingMoney > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInStartingMoney--;
			numAvailableCandies++;
		}
		UpdateAll();
	}

	private void RaiseTokenMult(UIItem item)
	{
		if (numAvailableCandies > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInTokenMult++;
			numAvailableCandies--;
		}
		UpdateAll();
	}

	private void LowerTokenMult(UIItem item)
	{
		if (numCandiesInTokenMult > 0)
		{
			AudioController.Play("Toto_CoinGet_2");
			numCandiesInTokenMult--;
			numAvailableCandies++;
		}
		UpdateAll();
	}

	public void TransferCandies()
	{
		// Schedules one SpawnCandy per free candy, spaced 3 apart; with 3 free candies the delays
		// are 0, 3 and 6.
		int candiesLeft = numFreeCandies;
		AudioController.Play("BB3_SFX_Card_Flips");
		int delay = 0;
		// Input stays off until AddAvailableCandy's delayed callback, or the zero-candy case
		// below, turns it back on.
		UIControl.canControl = false;
		while (candiesLeft-- > 0)
		{
			PuppetMaster.WaitToDo(SpawnCandy, delay);
			delay += 3;
		}
		newGameButton.available = false;
		newGameButton.transform.Find("shader").GetComponent<Renderer>().enabled = true;
		// Sliding to X 158 with the shader on marks the button as in the "pool not empty" state
		// that UpdateAll checks.
		newGameButton.transform.DOLocalMoveX(158f, 0.22f).SetEase(Ease.InOutCirc);
		UI.Get<CandyBar>("CandyBarInShop").UpdateLevel(numFreeCandies);
		// With no free candies nothing will land, so shopping unlocks at once; UpdateAll then sees
		// an empty pool with the shader on and slides the button back and flips it.
		if (numFreeCandies <= 0)
		{
			UIControl.canControl = true;
			readyToShop = true;
			UpdateAll();
		}
	}

	private void FinishMoveButton()
	{
		AudioController.Play("PercussionStinger_1");
		// Rotates to 90 degrees on X so the face is edge-on; OnMidRotation swaps the faces at that
		// moment.
		newGameButton.transform.DOLocalRotate(new Vector3(90f, 0f, 0f), 0.12f).OnComplete(OnMidRotation).SetEase(Ease.OutBack);
	}

	private void UnFinishMoveButton()
	{
		newGameButton.transform.DOLocalRotate(new Vector3(90f, 180f, 180f), 0.12f).OnComplete(OnMidRotation2).SetEase(Ease.OutBack);
	}

	private void OnMidRotation()
	{
		stage1.SetActive(false);
		stage2.SetActive(true);
		newGameButton.transform.DOLocalRotate(new Vector3(180f, 0f, 0f), 0.12f).SetEase(Ease.InSine);
		// Scaling Y and Z by -1 cancels the 180-degree X rotation's flip, so the stage2 face reads
		// upright.
		newGameButton.transform.localScale = new Vector3(1f, -1f, -1f);
		newGameButton.available = true;
	}

	/// <summary>
	/// Mirror of OnMidRotation, run when the pool becomes non-empty again: restores the unwrap hint
	/// and the stage1 face and turns the button back to zero rotation.
	/// </summary>
	private void OnMidRotation2()
	{
		UI.Get("timeTravelUnwrap").gameObject.SetActive(true);
		UI.Get("readyToTimeTravel").gameObject.SetActive(false);
		stage1.SetActive(true);
		stage2.SetActive(false);
		newGameButton.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
		newGameButton.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.12f).SetEase(Ease.InSine);
		newGameButton.transform.localScale = new Vector3(1f, 1f, 1f);
		newGameButton.available = true;
	}

	public void AddAvailableCandy()
	{
		numAvailableCandies++;
		UI.Get<tk2dTextMesh>("availableCandies").text = UI.spacify(numAvailableCandies);
		UI.Get("availableCandies").transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
		UI.Get("availableCandies").transform.parent.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
		// Every candy that lands while readyToShop is still false schedules this unlock; the first
		// to run sets readyToShop, and the rest repeat the same assignments.
		if (!readyToShop)
		{
			PuppetMaster.WaitToDo(delegate
			{
				UIControl.canControl = true;
				readyToShop = true;
				UpdateAll();
			}, 6);
		}
	}

	private void SpawnCandy()
	{
		// Guards against calls left over once the count has reached zero.
		if (numFreeCandies <= 0)
		{
			return;
		}
		GameObject candy = Puppet.instantiate("MainCharEffects/currencyCandy");
		candy.GetComponent<CurrencyCandy>().target = base.transform.Find("centerMe/candy");
		// Starts at the candy bar's count label, pulled 100 units toward the camera, and flies to
		// the shop's centre candy.
		candy.transform.position = UI.Get("CandyBarInShop").transform.Find("CenterMe2/numCandies").transform.position + new Vector3(0f, 0f, -100f);
		candy.GetComponent<CurrencyCandy>().init2();
		candy.GetComponent<CurrencyCandy>().act = inst.AddAvailableCandy;
		// numFreeCandies drops when a candy is spawned, while the pool rises only when it lands.
		numFreeCandies--;
		UI.Get<CandyBar>("CandyBarInShop").UpdateLevel(numFreeCandies);
	}

	public void UpdateAll()
	{
		UpdateOverclock();
		UpdateCashMult();
		UpdateStartingCash();
		UpdateTokenMult();
		base.transform.Find("centerMe/availableCandies").GetComponent<tk2dTextMesh>().text = UI.spacify(numAvailableCandies);
		// The button shader's enabled state doubles as a flag for which side the button sits on. A
		// non-empty pool with the shader off means it sits ready at originalPosition, so it slides
		// to 158 and flips back to stage1.
		if (numAvailableCandies > 0)
		{
			if (!newGameButton.transform.Find("shader").GetComponent<Renderer>().enabled && readyToShop)
			{
				newGameButton.available = false;
				AudioController.Play("BB3_SFX_Card_Flips");
				newGameButton.transform.DOLocalMoveX(158f, 0.22f).SetEase(Ease.InOutCirc).OnComplete(UnFinishMoveButton);
			}
			newGameButton.available = false;
			newGameButton.transform.Find("shader").GetComponent<Renderer>().enabled = true;
		}
		else
		{
			// An empty pool with the shader on after shopping has started means every candy is
			// spent: show the "ready" hint, slide home and flip to stage2.
			if (newGameButton.transform.Find("shader").GetComponent<Renderer>().enabled && readyToShop)
			{
				newGameButton.available = false;
				UI.Get("timeTravelUnwrap").gameObject.SetActive(false);
				UI.Get("readyToTimeTravel").gameObject.SetActive(true);
				AudioController.Play("BB3_SFX_Card_Flips");
				newGameButton.transform.DOLocalMoveX(originalPosition, 0.22f).SetEase(Ease.InOutCirc).OnComplete(FinishMoveButton);
			}
			newGameButton.transform.Find("shader").GetComponent<Renderer>().enabled = false;
		}
	}

	public void UpdateOverclock()
	{
		overclockStripe.Find("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInOverclock.ToString();
		overclockStripe.Find("effect").GetComponent<tk2dTextMesh>().text = CharacterStats.maxOverclock(numCandiesInOverclock).ToString();
		// Unlike the other stripes, when FPI reports HasNotGotBuffedOut as true the overclock
		// shaders stay off and both buttons stay available whatever the counts.
		overclockStripe.Find("lower/shader").GetComponent<Renderer>().enabled = (numCandiesInOverclock <= 0 || !readyToShop) && !FPI.inst.HasNotGotBuffedOut();
		overclockStripe.Find("raise/shader").GetComponent<Renderer>().enabled = (numAvailableCandies <= 0 || !readyToShop) && !FPI.inst.HasNotGotBuffedOut();
		overclockStripe.Find("lower").GetComponent<UIButton>().available = !((numCandiesInOverclock <= 0 || !readyToShop) && !FPI.inst.HasNotGotBuffedOut());
		overclockStripe.Find("raise").GetComponent<UIButton>().available = !((numAvailableCandies <= 0 || !readyToShop) && !FPI.inst.HasNotGotBuffedOut());
	}

	public void UpdateCashMult()
	{
		moneyMultStripe.Find("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInMoneyMult.ToString();
		moneyMultStripe.Find("effect").GetComponent<tk2dTextMesh>().text = "x" + CharacterStats.cashMultiplier(numCandiesInMoneyMult);
		// Lower is locked when this upgrade is empty; raise is locked when the pool is empty; both
		// are locked before readyToShop.
		moneyMultStripe.Find("lower/shader").GetComponent<Renderer>().enabled = numCandiesInMoneyMult <= 0 || !readyToShop;
		moneyMultStripe.Find("raise/shader").GetComponent<Renderer>().enabled = numAvailableCandies <= 0 || !readyToShop;
		moneyMultStripe.Find("lower").GetComponent<UIButton>().available = !(numCandiesInMoneyMult <= 0 || !readyToShop);
		moneyMultStripe.Find("raise").GetComponent<UIButton>().available = !(numAvailableCandies <= 0 || !readyToShop);
	}

	public void UpdateStartingCash()
	{
		startMoneyStripe.Find("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInStartingMoney.ToString();
		startMoneyStripe.Find("effect").GetComponent<tk2dTextMesh>().text = UI.spacify(CharacterStats.startingMoney(numCandiesInStartingMoney));
		startMoneyStripe.Find("lower/shader").GetComponent<Renderer>().enabled = numCandiesInStartingMoney <= 0 || !readyToShop;
		startMoneyStripe.Find("raise/shader").GetComponent<Renderer>().enabled = numAvailableCandies <= 0 || !readyToShop;
		startMoneyStripe.Find("lower").GetComponent<UIButton>().available = !(numCandiesInStartingMoney <= 0 || !readyToShop);
		startMoneyStripe.Find("raise").GetComponent<UIButton>().available = !(numAvailableCandies <= 0 || !readyToShop);
	}

	public void UpdateTokenMult()
	{
		tokenMultStripe.Find("centerMe/level").GetComponent<tk2dTextMesh>().text = numCandiesInTokenMult.ToString();
		tokenMultStripe.Find("effect").GetComponent<tk2dTextMesh>().text = "x" + CharacterStats.maxTokenMult(numCandiesInTokenMult);
		tokenMultStripe.Find("lower/shader").GetComponent<Renderer>().enabled = numCandiesInTokenMult <= 0 || !readyToShop;
		tokenMultStripe.Find("raise/shader").GetComponent<Renderer>().enabled = numAvailableCandies <= 0 || !readyToShop;
		tokenMultStripe.Find("lower").GetComponent<UIButton>().available = !(numCandiesInTokenMult <= 0 || !readyToShop);
		tokenMultStripe.Find("raise").GetComponent<UIButton>().available = !(numAvailableCandies <= 0 || !readyToShop);
	}

	public void ConfirmAndNewGamePlus()
	{
		// StartShop reads these four levels back, so a reopened shop starts from this allocation.
		SaveObject.Get<Progress>().overclockLevel = numCandiesInOverclock;
		SaveObject.Get<Progress>().cashMultFromNewGameLevel = numCandiesInMoneyMult;
		SaveObject.Get<Progress>().startingCashLevel = numCandiesInStartingMoney;
		SaveObject.Get<Progress>().tokenMultiplierLevel = numCandiesInTokenMult;
		FPI.inst.NewGamePlusActivate3(this);
	}

	internal void OnPressNewGameButton(UIItem itm)
	{
		// Before shopping starts, a press transfers the candies; once ready, a press does nothing
		// while candies remain unspent.
		if (!readyToShop)
		{
			TransferCandies();
		}
		else if (numAvailableCandies <= 0)
		{
			UI.GetPage("pop_confirmNewGamePlus").Show();
			// Half the recipe pieces are kept, rounded up; with 7 pieces 4 are kept and 3 shown as
			// lost.
			int piecesKept = Mathf.CeilToInt((int)SaveObject.Get<Progress>().recipePieces / 2f);
			int piecesLost = SaveObject.Get<Progress>().recipePieces - piecesKept;
			UI.Get<tk2dTextMesh>("numToLosePieces").text = piecesLost.ToString();
		}
	}
}
