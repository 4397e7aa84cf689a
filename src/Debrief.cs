/*
 * Runs the end-of-run debrief as a lazily created singleton. DecideNextDebriefScreen handles the
 * first pending special event of the run in a fixed priority order, such as an unlock popup, a
 * flash sale or a pinata, and some branches call it again at once. When no event is left, it goes
 * on to missions, leaderboards, a rift shop return or a debrief page. OnShowDebrief then runs the
 * cash tally: ShowDebriefStep12 multiplies killMoney by the pickpocket, new game, timed double and
 * run multiplier factors and credits golds at once. NextDebrief then walks debriefScenario, and
 * each step shows one multiplier card and scrolls a DOTween counter. The shared debriefStep index,
 * the fastForward flag and delayed actions tagged "stepDebrief" let FinishDebrief jump to the end,
 * and time attack swaps the cash tally for a points tally.
 */
using UnityEngine;
using Kongregate;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using tk2dRuntime.TileMap;
using Stores;
using Vectrosity;
using System;
using DG.Tweening;

public class Debrief {

	private static Debrief _inst;
	
	/// <summary>
	/// Created on first read. The static debriefStep, refreshFB and facebookFriends fields are
	/// shared whatever instance is used.
	/// </summary>
	public static Debrief inst {
		get {
			if (_inst == null) {
				_inst = new Debrief();
			}
			return _inst;
		}
	}

	//Multipliers
	private float multiplierStep1, multiplierStep3, multiplierStep2;
	//End of multipliers
	//DebriefScenario
	private Func<bool>[] debriefScenario;
	/// <summary>
	/// Index of the next debriefScenario entry. NextDebrief moves it past each step it runs, so any
	/// value above 0 means a debrief page is already running its tally. ShowDebrief and
	/// OnShowDebrief reset it.
	/// </summary>
	public static int debriefStep=0;
	//End - DebriefScenario

	//HiDistance
	public bool willShowBestDist;
	private GameObject bestDistanceSymb;
	//End - HiDistance

	//DebriefScreen1,2
	public bool InDebrief=false;
	/// <summary>
	/// When true, each step runs its follow-up at once instead of through a delayed "stepDebrief"
	/// action, and new counter tweens are completed as soon as they are made.
	/// </summary>
	private bool fastForward=false;
	/// <summary>
	/// Value the counter tween is showing. Each tally starts it at 0 before scrolling.
	/// </summary>
	private long shownAmount;
	/// <summary>
	/// Number of tween updates between two counter pops. It is itself tweened upward, from 3 to 20
	/// for cash or to 10 for points, so pops start every third update and thin out toward the end.
	/// </summary>
	private int updateTime;
	/// <summary>
	/// Updates counted since the last pop. UpdateScroll and UpdateScroll2 compare it with
	/// updateTime.
	/// </summary>
	private int curUpdateTime;
	/// <summary>
	/// twe1 drives the shown number, twe2 paces the pops and owns the completion callback, and twe3
	/// shrinks the bumped label. Each one is killed before it is replaced, so only one of each
	/// runs.
	/// </summary>
	private Tweener twe1, twe2, twe3;
	/// <summary>
	/// Pitch of the pop sounds. ShowDebriefStep1 and the time attack points tally reset it to 0.6,
	/// and each pop adds 0.02.
	/// </summary>
	private float tonality;
	private AudioObject cashPopAud;
	private float multiplierStep4;
	/// <summary>
	/// Becomes true once the pickpocket card appears. Until then FinishDebrief does nothing.
	/// </summary>
	private bool canFastForward=false;
	/// <summary>
	/// Set when the run multiplier card scrolls the final total. Cards whose delayed actions fire
	/// afterwards still appear, but they no longer overwrite the total multiplier or restart the
	/// counter.
	/// </summary>
	private bool finishedGolds=false;
	//End - DebriefScreen1,2

	//Friends
	int numFriendBonusShown=0;
	/// <summary>
	/// Counter value plus one for which a friend was last added, so each new counter value adds at
	/// most one friend.
	/// </summary>
	int lastFriend=0;
	/// <summary>
	/// When null, UpdateScrollFriends returns at once and no friends are placed.
	/// </summary>
	public static List<FacebookEntry> facebookFriends;
	//End - Friends

	private bool shownLeaderboards = false;
	
	/// <summary>
	/// When set while a tally is under way, the next DecideNextDebriefScreen call hides and
	/// re-shows sc_debriefTimeAttack and then clears the flag.
	/// </summary>
	public static bool refreshFB = false;

	/// <summary>
	/// Index of the next facebookFriends entry to place. ScrollToAmountOfFriends resets it.
	/// </summary>
	private int numFriendToShow;

	/// <summary>
	/// The array order is the order NextDebrief follows. A step returns true when it has started an
	/// animated card that calls NextDebrief again later, and false to let NextDebrief go straight
	/// on to the next entry.
	/// </summary>
	public Debrief(){
		debriefScenario = new Func<bool>[]{NewHiDistance, ShowDebriefShowPickpocket, ShowDebriefShowDoubleNewGame, ShowDebriefShowDoublePerma, SaveAtDebriefEnd};
	}

	/// <summary>
	/// Branches are tested top to bottom, and each call acts on at most one special event. An event
	/// is removed as it is handled, so the next call reaches the next branch. Branches that show
	/// nothing call this method again at once.
	/// </summary>
	internal void DecideNextDebriefScreen(){
		try{
			// A tally is already running, so the only action is the optional time attack page
			// refresh.
			if(debriefStep>0){
				if(refreshFB){
					UI.GetPage("sc_debriefTimeAttack").Hide(false, false);
					UI.GetPage("sc_debriefTimeAttack").Show();
					refreshFB = false;
				}
				return;
			}
			refreshFB = false;
			canFastForward = false;

			UI.HideGroup("hud", false, false);
			UI.HideGroup("pauseHud", false, false);
			// The run length panel is skipped during the ending and while inside a rift.
			if (!GameHelper.instance.isEnding && !MainChar.instance.inRift)
			{
				UI.GetPage("hud_lengthThisRun").Show(true, true);
			}

			if(!SaveObject.Get<Progress>().timeAttackOpen){
				GameMaster.caller.Call("beginDebrief");
			}

			List<SpecialEvent> se = GameMaster.playerStats.specialEvents;

			// A flash sale is offered once: wasInSale is set before ShowSale, so the next call
			// goes on to the event branches.
			if(!SaveObject.Get<Progress>().wasInSale && !String.IsNullOrEmpty(SaveObject.Get<Progress>().currentSale)){
				UI.PreloadPage("sc_BuyWithMoney");
				if(!BuyWithMoneyButton.buyWithMoneyItems.ContainsKey(SaveObject.Get<Progress>().currentSale)){
					FlashSale.checkSale();
				}
				// When the sale item is already bought, checkSale runs again. If that leaves no
				// current sale, the choice starts over. Otherwise the sale now named in the save
				// is shown.
				if(BuyWithMoneyButton.buyWithMoneyItems[SaveObject.Get<Progress>().currentSale].bought){
					FlashSale.checkSale();
					if (SaveObject.Get<Progress>().currentSale == null)
					{
						DecideNextDebriefScreen();
						return;
					}
				}
				SaveObject.Get<Progress>().wasInSale = true;
				ShowSale();
			}
			else if (se.Contains(SpecialEvent.UnlockPinata))
			{
				// Swapping UnlockPinata for UnlockPinata2 makes the next call start the pinata
				// itself after this unlock popup.
				se.Add(SpecialEvent.UnlockPinata2);
				se.Remove(SpecialEvent.UnlockPinata);
				SaveObject.Get<Progress>().adGummy=true;
				GameHelper.SetAddGummySpawnTime();
				GameMaster.caller.Call("natureUnlockPinata");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock pinatas title", "unlock pinatas card title", "unlock pinatas desc", "ui_icon_large_premium_piniatapack1");
				FPI.inst.ShowUnlockPopup();
			}
			else if (se.Contains(SpecialEvent.UnlockPinata2))
			{
				se.Remove(SpecialEvent.UnlockPinata2);
				// Once the pinata ends, the flow comes back here after a WaitToDo delay of 10.
				FPI.inst.loto.finishPinataCallback = delegate () {
					PuppetMaster.WaitToDo(inst.DecideNextDebriefScreen, 10);
				};
				FPI.inst.BeginPinataBought(false);
			}
			else if (se.Contains(SpecialEvent.Ad))
			{
				se.Remove(SpecialEvent.Ad);
				// When the Echo of "usePinata" returns false nothing is shown, so the choice moves
				// on at once.
				if (!GameMaster.caller.Echo("usePinata"))
				{
					DecideNextDebriefScreen();
				}
			}
			else if (se.Contains(SpecialEvent.OpponentDefeated)){
				se.Remove(SpecialEvent.OpponentDefeated);
				// Only the first defeat unlocks opponents and starts the opponent tutorial, which
				// also stops the end-of-debrief save. Later defeats are dropped and the choice
				// moves on. The next three opponent branches follow the same pattern with their
				// own flags.
				if(!SaveObject.Get<Progress>().opponentsAvailable){
					SaveObject.Get<Progress>().opponentsAvailable = true;
					FPI.inst.firstOpponentTuto = true;
					FPI.ResetSelectionInShop();
					GameMaster.caller.Call("natureOpponentDefeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents title", "unlock opponents card title", "unlock opponents desc", "ui_icon_large_newopponent");
					FPI.inst.ShowUnlockPopup();
				}else{
					DecideNextDebriefScreen();
				}
			}else if (se.Contains(SpecialEvent.FirstRealOpponentDefeated)){
				GameMaster.caller.Call("natureFirstRealOpponentDefeated");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock bodybuilding title", "bb bodubuilding title", "unlock bodybuilding desc", "ui_icon_large_bb_bodybuilding");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isBodyBuildingUnlocked = true;
				SaveObject.Get<Progress>().isBodyBuildingUnlockedNew = true;
				se.Remove(SpecialEvent.FirstRealOpponentDefeated);
			}else if (se.Contains(SpecialEvent.Opponent2Defeated)){
				se.Remove(SpecialEvent.Opponent2Defeated);
				if(!SaveObject.Get<Progress>().opponents3Available){
					SaveObject.Get<Progress>().opponents3Available = true;
					GameMaster.caller.Call("natureOpponent2Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 3 title", "unlock opponents 3 card title", "unlock opponents 3 desc", "ui_icon_large_opponent_bunny");
					FPI.inst.ShowUnlockPopup();
				}else{
					DecideNextDebriefScreen();
				}
			}else if (se.Contains(SpecialEvent.Opponent3Defeated)){
				se.Remove(SpecialEvent.Opponent3Defeated);
				if(!SaveObject.Get<Progress>().opponents4Available){
					SaveObject.Get<Progress>().opponents4Available = true;
					GameMaster.caller.Call("natureOpponent3Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 4 title", "unlock opponents 4 card title", "unlock opponents 4 desc", "ui_icon_large_opponent_wizard");
					FPI.inst.ShowUnlockPopup();
				}else{
					DecideNextDebriefScreen();
				}
			}else if (se.Contains(SpecialEvent.Opponent4Defeated)){
				se.Remove(SpecialEvent.Opponent4Defeated);
				if(!SaveObject.Get<Progress>().opponents5Available){
					SaveObject.Get<Progress>().opponents5Available = true;
					GameMaster.caller.Call("natureOpponent4Defeated");
					UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock opponents 5 title", "unlock opponents 5 card title", "unlock opponents 5 desc", "ui_icon_large_opponent_robot");
					FPI.inst.ShowUnlockPopup();
				}else{
					DecideNextDebriefScreen();
				}
			}else if (se.Contains(SpecialEvent.FirstPogoHit)){
				GameMaster.caller.Call("natureFirstPogoHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock barrel title", "sp lauching barrel title", "unlock barrel desc", "ui_icon_large_gummy_barrels");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isBarrelUnlocked = true;
				SaveObject.Get<Progress>().isBarrelUnlockedNew = true;
				se.Remove(SpecialEvent.FirstPogoHit);
			}else if (se.Contains(SpecialEvent.FirstBarrelHit)){
				GameMaster.caller.Call("natureFirstBarrelHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock escalator title", "sp cop corruption title", "unlock escalator desc", "ui_icon_large_gummy_luchafans");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isCorruptedCopsUnlocked = true;
				SaveObject.Get<Progress>().isCorruptedCopsUnlockedNew = true;
				se.Remove(SpecialEvent.FirstBarrelHit);
			}else if (se.Contains(SpecialEvent.FirstCorruptedCopHit)){
				GameMaster.caller.Call("natureFirstCorruptedCopHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock flappy title", "sp flappy title", "unlock flappy desc", "ui_icon_large_gummy_wizard");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isFlappyUnlocked = true;
				SaveObject.Get<Progress>().isFlappyUnlockedNew = true;
				se.Remove(SpecialEvent.FirstCorruptedCopHit);
			}else if (se.Contains(SpecialEvent.FirstFlappyHit)){
				GameMaster.caller.Call("natureFirstFlappyHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cactus title", "sp cactus title", "unlock cactus desc", "ui_icon_large_gummy_cactus");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isCactusUnlocked = true;
				SaveObject.Get<Progress>().isCactusUnlockedNew = true;
				se.Remove(SpecialEvent.FirstFlappyHit);
			}else if (se.Contains(SpecialEvent.FirstCactusHit)){
				GameMaster.caller.Call("natureFirstCactusHit");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock worm title", "sp worm title", "unlock worm desc", "ui_icon_large_gummy_worm");
				FPI.inst.ShowUnlockPopup();
				SaveObject.Get<Progress>().isDrillUnlocked = true;
				SaveObject.Get<Progress>().isDrillUnlockedNew = true;
				se.Remove(SpecialEvent.FirstCactusHit);
			}else if (se.Contains(SpecialEvent.Pineapple)){
				se.Remove(SpecialEvent.Pineapple);
				SaveObject.Get<Progress>().flashUnlocked = true;
				// The delay is 60 times a whole number from 15 to 44, because Random.Range with
				// ints excludes its upper bound. For example a draw of 30 gives 1800.
				SaveObject.Get<Times>().nextSale = 60*UnityEngine.Random.Range(15, 45);
				// Points currentChar just past the current list, where ShowPineapple adds the new
				// character. With two characters saved, currentChar becomes 2 and "pineapple"
				// lands at index 2, unless it was already in the list.
				SaveObject.Get<ConfigureStats>().currentChar = SaveObject.Get<Progress>().characters.Count;
				GameMaster.caller.Call("naturePineapple");
				ShowPineapple();
			}else if(se.Contains(SpecialEvent.CakeCarver)){
				se.Remove(SpecialEvent.CakeCarver);
				SaveObject.Get<Progress>().isCakeCarverUnlocked = true;
				SaveObject.Get<Progress>().isCakeCarverUnlockedNew = true;
				GameMaster.caller.Call("natureCakeCarver");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cake carving title", "bb cake carver title", "unlock cake carving desc", "ui_icon_large_bb_cakeeater");
				FPI.inst.ShowUnlockPopup();
			}else if (se.Contains(SpecialEvent.Pollo)){
				se.Remove(SpecialEvent.Pollo);
				SaveObject.Get<ConfigureStats>().currentChar = SaveObject.Get<Progress>().characters.Count;
				GameMaster.caller.Call("naturePollo");
				ShowPollo();
			}else if (se.Contains(SpecialEvent.ThirdDoorPassed)){
				se.Remove(SpecialEvent.ThirdDoorPassed);
				SaveObject.Get<Progress>().consumablesAvailable = true;
				GameMaster.caller.Call("natureThirdDoorPassed");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock consumables title", "unlock consumables card title", "unlock consumables desc", "ui_icon_large_consumables");
				FPI.inst.ShowUnlockPopup();
			}else if(se.Contains(SpecialEvent.UnlockCopControl)){
				se.Remove(SpecialEvent.UnlockCopControl);
				SaveObject.Get<Progress>().isCopControlUnlocked = true;
				SaveObject.Get<Progress>().isCopControlUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockCopControl");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock cop control title", "bb police control title", "unlock cop control desc", "ui_icon_large_bb_policecontrol");
				FPI.inst.ShowUnlockPopup();
			}else if(se.Contains(SpecialEvent.UnlockLuckyGummy)){
				se.Remove(SpecialEvent.UnlockLuckyGummy);
				SaveObject.Get<Progress>().isLuckyGummyUnlocked = true;
				SaveObject.Get<Progress>().isLuckyGummyUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockLuckyGummy");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock honey title", "sp honey title", "unlock honey desc", "ui_icon_large_gummy_honeypot");
				FPI.inst.ShowUnlockPopup();
			}else if(se.Contains(SpecialEvent.UnlockStrength)){
				se.Remove(SpecialEvent.UnlockStrength);
				SaveObject.Get<Progress>().isStrengthUnlocked = true;
				SaveObject.Get<Progress>().isStrengthUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockStrength");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock strength title", "bb strength title", "unlock strength desc", "ui_icon_large_bb_doordestroyer");
				FPI.inst.ShowUnlockPopup();
			}else if(se.Contains(SpecialEvent.UnlockLuck)){
				se.Remove(SpecialEvent.UnlockLuck);
				SaveObject.Get<Progress>().isLuckUnlocked = true;
				SaveObject.Get<Progress>().isLuckUnlockedNew = true;
				GameMaster.caller.Call("natureUnlockLuck");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luck title", "bb luck title", "unlock luck desc", "ui_icon_large_bb_luck");
				FPI.inst.ShowUnlockPopup();
			}else if (se.Contains(SpecialEvent.RecipesUnlocked)){
				// These three branches act only after a delay of 60. The event stays in the list
				// until the delayed action runs.
				PuppetMaster.WaitToDo(delegate{
					se.Remove(SpecialEvent.RecipesUnlocked);
					GameMaster.caller.Call("natureRecipe");
					UI.GetPage("pop_restoredRecipeBook").Show();
					SaveObject.Get<Progress>().recipesUnlocked = true;
					FPI.inst.ShowUnlockPopup();
				}, 60);
			}else if (se.Contains(SpecialEvent.GlitchUnlocked)){
				PuppetMaster.WaitToDo(delegate{
					se.Remove(SpecialEvent.GlitchUnlocked);
					SaveObject.Get<Progress>().glitchUnlocked = true;
					GameMaster.caller.Call("natureGlitch");
					UI.GetPage("pop_glitchShopUnlocked").Show();
					FPI.inst.ShowUnlockPopup();
				}, 60);
			}else if (se.Contains(SpecialEvent.TimeTravelUnlocked)){
				PuppetMaster.WaitToDo(delegate {
					se.Remove(SpecialEvent.TimeTravelUnlocked);
					SaveObject.Get<Progress>().timeTravelUnlocked = true;
					GameMaster.caller.Call("natureTimeTravel");
					UI.GetPage("pop_timeTravelUnlocked").Show();
					FPI.inst.ShowUnlockPopup();
				}, 60);
			}else if(se.Contains(SpecialEvent.RewardChest)){
				// These four events have no screen of their own: each is dropped and the choice
				// moves on at once.
				se.Remove(SpecialEvent.RewardChest);
				DecideNextDebriefScreen();
			}else if(se.Contains(SpecialEvent.RewardPinata)){
				se.Remove(SpecialEvent.RewardPinata);
				DecideNextDebriefScreen();
			}else if(se.Contains(SpecialEvent.UnlockPepper)){
				se.Remove(SpecialEvent.UnlockPepper);
				DecideNextDebriefScreen();
			}else if(se.Contains(SpecialEvent.NewChest)){
				se.Remove(SpecialEvent.NewChest);
				DecideNextDebriefScreen();
			}else if (se.Contains(SpecialEvent.NewRift)){ 
				// A new rift grants a recipe piece and clears both "checked" flags, so the recipe
				// and glitch checks run again with the new piece.
				SaveObject.Get<Progress>().newRift = true;
				SaveObject.Get<Progress>().recipePieces++;
				SaveObject.Get<Progress>().checkedRecipesForStuff = false;
				SaveObject.Get<Progress>().checkedGlitchForStuff = false;
				NewRiftNow();
				se.Remove(SpecialEvent.NewRift);
				UI.GetPage("sc_recipesPiecePopUp").Show();
				AudioController.Play("BB3_SFX_Flash_Sale_Alert");
			}else if(se.Contains(SpecialEvent.NewRift2)){ 
				// Flags the rift and shows the piece popup, without the counters and rift advance
				// of the NewRift branch.
				SaveObject.Get<Progress>().newRift = true;
				se.Remove(SpecialEvent.NewRift2);
				UI.GetPage("sc_recipesPiecePopUp").Show();
			}else if(se.Contains(SpecialEvent.FinishedGame)){
				se.Remove(SpecialEvent.FinishedGame);
				FinishedGame();
			}else if(se.Contains(SpecialEvent.RatingFlowBeginning)){
				se.Remove(SpecialEvent.RatingFlowBeginning);
				SaveObject.Get<Progress>().isRatingFlowUnlocked = true;
				SaveObject.Get<Progress>().isRatingFlowUnlocked2 = true;
				UI.GetPage("pop_rateMe").Show();
			}else if(se.Contains(SpecialEvent.UnlockTimeAttack)){
				se.Remove(SpecialEvent.UnlockTimeAttack);
				SaveObject.Get<Progress>().reachedTimeAttack = true;
				GameMaster.caller.Call("natureUnlockTimeAttack");
				UI.Get<UIBBPopup>("pop_forDebrief").Show("bb timeAttack title", "unlock timeAttack title", "unlock timeAttack desc", "ui_fx_icon_stopwatch_big");
				FPI.inst.ShowUnlockPopup();
			}else if(se.Contains(SpecialEvent.RatingFlowBeginning2)){
				se.Remove(SpecialEvent.RatingFlowBeginning2);
				SaveObject.Get<Progress>().isRatingFlowUnlocked2 = true;
				UI.GetPage("pop_rateMe2").Show();
			}else if(MissionPicker2.showMissions){
				MissionPicker2.showMissions = false;
				Master.caller.Call("ShowMissionStrips");

				UI.GetPage("sc_missionsInDebrief").Show();
			}else if (SaveObject.Get<Progress>().timeAttackOpen && !shownLeaderboards){

				// In time attack the scores are submitted and the leaderboard is shown once per
				// debrief. The time attack debrief page follows after a delay of 80.
				NewHiDistance();
				shownLeaderboards = true;
				UI.GetPage("leaderboardContinue").Show();
				PuppetMaster.WaitToDo(delegate{
					UI.GetPage("sc_timeAttackDebrief").Show();
				}, 80);
			}else if (SaveObject.Get<Progress>().justFinishedRift){
				// After a rift the cash is credited without the animated tally and the player goes
				// straight to the shop. The save happens here because no debrief page runs.
				CompileCash();
				FPI.inst.GotoShopFromGameplayInDebrief(null);
				SaveObject.progressCloud = FPI.RealProgress();
				SaveObject.Save();
			}
			else if (SaveObject.Get<Progress>().timeAttackOpen){
				UI.GetPage("sc_debriefTimeAttack").Show();
			}else if(SaveObject.Get<Progress>().ngp>0){
				UI.GetPage("sc_debrief2").Show();
			}else{
				UI.GetPage("sc_debrief").Show();
			}
		}catch(Exception e){
			Debug.LogError("ERROR IN DEBRIEF: "+e+"\n\n"+Environment.StackTrace);
			if (SaveObject.Get<Progress>().ngp > 0){
				UI.GetPage("sc_debrief2").Show();
			}else{
				UI.GetPage("sc_debrief").Show();
			}
		}
	}
	
	/// <summary>
	/// The rift count rises only when isContentUpdate is false. The run distance is added to the
	/// cumulative best either way.
	/// </summary>
	private void NewRiftNow(){
		if(!Master.isContentUpdate){
			SaveObject.Get<Progress>().rift++;
		}
		SaveObject.Get<Progress>().bestDistanceCumulated+=FPI.inst.totalDistance;
		// Random.Range with ints excludes its upper bound, so color3 is 1 to 19 and color1 and
		// color2 are 1 to 13.
		SaveObject.Get<Progress>().riftGummyColor3 = UnityEngine.Random.Range(1, 20);

		SaveObject.Get<Progress>().riftGummyColor1 = UnityEngine.Random.Range(1, 14);
		// color2 is drawn again until it differs from color1. For example, if color1 is 5 and the
		// draw gives 5, the loop draws once more.
		do{
			SaveObject.Get<Progress>().riftGummyColor2 = UnityEngine.Random.Range(1, 14);
		}while(SaveObject.Get<Progress>().riftGummyColor1==SaveObject.Get<Progress>().riftGummyColor2);

		Master.caller.Call("NewRift");
		
	}
	
	/// <summary>
	/// Shows the sale page and fills its prices from the Kongregate price table. It then restarts
	/// the sale timers and saves.
	/// </summary>
	private void ShowSale(){
		AudioController.Play("BB3_SFX_Flash_Sale_Alert");
		UI.GetPage("sc_newSale").Show();
		UI.GetPage("sc_newSale").GetComponent<GAF2PartsPopup>().myCard.GetComponentInChildren<ProxyForMoneyShop>(true).updateFlash(SaveObject.Get<Progress>().currentSale);
		
		tk2dTextMesh originalPrice = UI.Get("flashSaleOriginalPrice").GetComponent<tk2dTextMesh>();
		tk2dTextMesh rebatePrice = UI.Get("flashSaleRebatePrice").GetComponent<tk2dTextMesh>();
		TextMesh originalPriceDynamic = UI.Get("flashSaleOriginalPriceDynamic").GetComponent<TextMesh>();
		TextMesh rebatePriceDynamic = UI.Get("flashSaleRebatePriceDynamic").GetComponent<TextMesh>();
		// When the sale item has a price, the original price comes from the sale's own entry and
		// the discounted one from the entry named by its myBuyFlash. Otherwise both labels read
		// "??". The fixed tk2d labels are hidden in both cases.
		if(KongregateGameObject.instance.prices.ContainsKey(SaveObject.Get<Progress>().currentSale)){
			originalPrice.gameObject.SetActive(false);
			rebatePrice.gameObject.SetActive(false);
			originalPriceDynamic.text = KongregateGameObject.instance.prices[SaveObject.Get<Progress>().currentSale].ToString();
			rebatePriceDynamic.text = KongregateGameObject.instance.prices[BuyWithMoneyButton.buyWithMoneyItems[SaveObject.Get<Progress>().currentSale].myBuyFlash].ToString();
		}else{
			originalPrice.gameObject.SetActive(false);
			rebatePrice.gameObject.SetActive(false);
			originalPriceDynamic.text = "??";
			rebatePriceDynamic.text = "??";
		}
		// nextSale is 60 times a whole number from 100 to 139, and saleFinish is 60 × 20 = 1200,
		// timed from now.
		SaveObject.Get<Times>().nextSale = 60*UnityEngine.Random.Range(100, 140);
		SaveObject.Get<Times>().lastSaleFinishUpdate = SaveObject.Get<Times>().now;
		SaveObject.Get<Times>().saleFinish = 60*20;

		// The save is skipped only while an OpponentDefeated event is still pending and opponents
		// are not yet available.
		if(!GameMaster.playerStats.specialEvents.Contains(SpecialEvent.OpponentDefeated) || SaveObject.Get<Progress>().opponentsAvailable){
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
	}
	
	/// <summary>
	/// Advances the rift before refilling missions, then starts the end cutscene and refreshes the
	/// mission screens.
	/// </summary>
	private void FinishedGame(){
		NewRiftNow();
		NewMissions();
		GameHelper.instance.GameEndCutscene();
		FPI.inst.UpdateMissionScreens();
	}
	
	/// <summary>
	/// Only during a content update: three more missions are allowed and the lineup is refilled.
	/// </summary>
	private void NewMissions(){
		if(!Master.isContentUpdate){
			return;
		}

		SaveObject.Get<MissionSave>().numMissionsAllowed+=3;

		MissionPicker2.FillMissionLineup();
	}
	
	/// <summary>
	/// The character is added only once, so a repeated event does not duplicate it. The mission
	/// value "numLaunchador" is set to 2 here and to 1 for the pineapple.
	/// </summary>
	private void ShowPollo(){
		if(!SaveObject.Get<Progress>().characters.Contains("pollo")){
			SaveObject.Get<Progress>().characters.Add("pollo");
		}
		MissionMaster2.Set("numLaunchador", 2f);
		UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luchador title", "unlock luchador pollo card title", "unlock luchador pollo desc", "ui_icon_large_bb_pollo");
	}
	
	private void ShowPineapple(){
		if(!SaveObject.Get<Progress>().characters.Contains("pineapple")){
			SaveObject.Get<Progress>().characters.Add("pineapple");
		}
		MissionMaster2.Set("numLaunchador", 1f);
		UI.Get<UIBBPopup>("pop_forDebrief").Show("unlock luchador title", "unlock luchador pineapple card title", "unlock luchador pineapple desc", "ui_icon_large_bb_pineapple");
	}
	
	/// <summary>
	/// Player input is blocked for a delay of 15 while the ad is prepared. Separate callbacks
	/// handle success (the pinata), no ad available and a failed ad.
	/// </summary>
	public void ShowAdFromGummy(){
		UIControl.canControl = false;
		PuppetMaster.WaitToDo(delegate{
			UIControl.canControl = true;
		}, 15);
		FPI.inst.afterAdCallback0 = delegate{
			FPI.inst.ShowPinata2();
		};
		FPI.inst.afterAdUnavailable = delegate{
			FPI.inst.NoPinata(null);
		};
		FPI.inst.afterAdCallbackFailed0 = delegate{
			FPI.inst.AdFailed();
		};
		// The nP counter rises with each request, and the save after it is skipped during the
		// opponent tutorial.
		SaveObject.Get<KongStats>().nP++;
		if(!FPI.inst.firstOpponentTuto){
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
		// The ad is requested after a delay of 2 with the "pinata_opportunity" placement.
		// Whichever callback runs, the pinata's end hands control back to DecideNextDebriefScreen.
		PuppetMaster.WaitToDo(delegate{
			KongregateGameObject.instance.ShowAd("pinata_opportunity");
		}, 2);
		FPI.inst.loto.finishPinataCallback = DecideNextDebriefScreen;
	}

	internal void ShowDebrief() {
		// A new debrief: the tally starts again, and the one-time time attack leaderboard branch
		// is shown once more.
		MissionPicker2.showMissions = MissionPicker2.hasMission || GameMaster.caller.Echo("businessInMissionScreen");
		debriefStep = 0;
		shownLeaderboards = false;
		DecideNextDebriefScreen();
	}
	/// <summary>
	/// Runs when a debrief page opens. It sends an analytics event carrying the na value as a
	/// string, then starts either the points tally or the cash tally.
	/// </summary>
	internal void OnShowDebrief() {
		debriefStep = 0;
		KongregateAPI.GetAPI().Analytics.AddEvent("delta.cross_promo1", new Dictionary<string, object>() { { "adremoval", SaveObject.Get<KongStats>().na.ToString() } });

		if (SaveObject.Get<Progress>().timeAttackOpen)
		{
			// Time attack starts the scenario at index 1, past NewHiDistance, which the
			// leaderboard branch of DecideNextDebriefScreen already calls.
			debriefStep = 1;
			UI.GetPage("allButtonsTimeAttack").Hide(true, false);
			UI.Get("fieldTotalPoints").gameObject.SetActive(true);
			numFriendBonusShown = 0;
			UI.Get<CandyBar>("CandyBarInDebrief").UpdateGauge(FPI.GetAmountOfCandiesRaw(), FPI.amountOfAssignedCandies, SaveObject.Get<Progress>().timeAttackTotalPoints, true);
			PuppetMaster.WaitToDo(ShowDebriefStep1Finish, 30, "stepDebrief");
			UI.GetPage("hud_lengthThisRun").transform.DOMoveX(-482.2574f, 0.5f).SetEase(Ease.InOutSine);
			// The points counter first scrolls one hundredth of the run distance, truncated. A
			// distance of 123456 scrolls to 1234.
			ScrollToAmount2((int)(GameHelper.instance.distance * 0.01f));
			ShowDebriefStep1();

			return;
		}
		ShowDebriefStep1();
		// Outside time attack, adTime and cwTime are each lowered by 20.
		SaveObject.Get<Times>().adTime -= 20f;
		SaveObject.Get<Times>().cwTime -= 20f;

		// During the first opponent tutorial, the shop button is pointed at and every other button
		// is disabled.
		if (FPI.inst.firstOpponentTuto){
			UI.PointTo("bt_GoToShopInDebrief", FPI.pointer);
			UIButton.DisableAllBut("bt_GoToShopInDebrief");
		}
	}
	
	/// <summary>
	/// The moneyachi button shows when NLM is under 2.9 or NL is above 0, and the urgent marker
	/// shows when NLM is under 1.1.
	/// </summary>
	public void UpdateMoneyachiVisualAfterMoneyachiZone(){
		UI.Get("bt_goToMoneyachi").gameObject.SetActive(SaveObject.Get<KongStats>().NLM < 2.9f || SaveObject.Get<KongStats>().NL>0);
		UI.Get("urgentToRecharge").gameObject.SetActive(SaveObject.Get<KongStats>().NLM<1.1f);

		UI.Get<tk2dTextMesh>("moneyachiMult").text = SaveObject.Get<KongStats>().NLM.ToString();

		// With NL under 1 and NLM over 1.1, the countdown replaces the count and the clip is
		// reset. OntimeUpdate then follows "UpdateTime" until OnCloseDebrief removes it.
		if(SaveObject.Get<KongStats>().NL < 1 && SaveObject.Get<KongStats>().NLM>1.1f){
			UI.Get("moneyachiMultCont").gameObject.SetActive(true);
			UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(false);
			UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(true);

			(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<tk2dClippedSprite>().clipBottomLeft = new Vector2(0, 0);
			Master.caller.Listen("UpdateTime", OntimeUpdate);
			OntimeUpdate();
		}
		UpdateMoneyachiDisplay();
	}
	
	/// <summary>
	/// Hides the button and the clip overlay, then fills the multiplier card. With bg set, the
	/// multiplier reads "4".
	/// </summary>
	private void UpdateMoneyachiCard(){
		UpdateMoneyachiDisplay();
		UI.Get("bt_goToMoneyachi").gameObject.SetActive(false);
		(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<Renderer>().enabled = false;
		if(SaveObject.Get<KongStats>().bg){
			UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(false);
			UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(false);
			tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("moneyachiMult");
			myTextMesh.text = "4";
		}else{
			// There are three cases. With a run multiplier above 1.1 the card shows the NL count.
			// Otherwise, with NLM above 1, it shows a live countdown. Otherwise it shows the NL
			// count.
			if(GameMaster.multiplier>1.1f){
				UI.Get("moneyachiMultCont").gameObject.SetActive(true);
				UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(true);
				tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("numAvailableMoneyachiMult");
				myTextMesh.text = SaveObject.Get<KongStats>().NL.ToString();
				UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(false);
			}else if(SaveObject.Get<KongStats>().NLM>1){
				UI.Get("moneyachiMultCont").gameObject.SetActive(true);
				UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(false);
				UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(true);
				Master.caller.Listen("UpdateTime", OntimeUpdate);
				OntimeUpdate();
			}else{
				UI.Get("moneyachiMultCont").gameObject.SetActive(true);
				UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(true);
				UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(false);
				tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("numAvailableMoneyachiMult");
				myTextMesh.text = SaveObject.Get<KongStats>().NL.ToString();
			}

			// The big label shows the run multiplier when it is above 1.1 and NLM otherwise.
			if(GameMaster.multiplier>1.1f){
				tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("moneyachiMult");
				myTextMesh.text = GameMaster.multiplier.ToString();
			}else{
				tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("moneyachiMult");
				myTextMesh.text = SaveObject.Get<KongStats>().NLM.ToString();
			}
		}
	}
	
	/// <summary>
	/// Sprite state 5 is used when bg is set and state 0 when NL is under 1. Otherwise the run
	/// multiplier picks a state: below 1.6 gives 1, below 2.1 gives 2, below 2.6 gives 3, and
	/// anything higher gives 4. A multiplier of 2.0 gives state 2.
	/// </summary>
	private void UpdateMoneyachiDisplay(){
		UI.Get("moneyachiDisplay2").gameObject.SetActive(false);
		if(SaveObject.Get<KongStats>().bg){
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_5");
		}else if(SaveObject.Get<KongStats>().NL < 1){
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_0");
			UI.Get("moneyachiDisplay2").gameObject.SetActive(SaveObject.Get<KongStats>().NLM<1.1f);
		}else if(GameMaster.multiplier<1.6f){
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_1");
		}else if(GameMaster.multiplier<2.1f){
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_2");
		}else if(GameMaster.multiplier<2.6f){
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_3");
		}else{
			UI.Get<tk2dSprite>("moneyachiDisplay").SetSprite("ui_moneyachistate_4");
		}
	}

	/// <summary>
	/// The remaining recharge time is truncated to whole units and passed through UI.Timify before
	/// the screen's own update runs.
	/// </summary>
	private void OntimeUpdate(){
		tk2dTextMesh myTextMesh = UI.Get<tk2dTextMesh>("nextAvailableMoneyachiMult");
		myTextMesh.text = UI.Timify((int)SaveObject.Get<Times>().adMultRechargeTimeLeft);

		FPI.inst.OntimeUpdateInScreen();
	}
	
	/// <summary>
	/// Starts the cash tally. The total multiplier label starts at "0" and is raised card by card,
	/// and fastForward is cleared so the new tally animates.
	/// </summary>
	private void ShowDebriefStep1(){
		if(GameHelper.instance.portalLoop != null){
			GameHelper.instance.portalLoop.FadeOut(0.5f);
		}
		AudioController.PlayMusic("BB3 - Debrief").FadeIn(0.5f);
		tonality = 0.6f;
		UI.GetPage("hud_lengthThisRun").transform.DOMoveX(-482.2574f, 0.5f).SetEase(Ease.InOutSine);
		InDebrief = true;
		fastForward=false;

		UI.Get<tk2dTextMesh>("pickpocketMultiplier").text = MainChar.instance.pickpocket.ToString();
		UI.Get<tk2dTextMesh>("fieldTotalMultiplier").text = "0";
		if(SaveObject.Get<Progress>().ngp>0){
			UI.Get<tk2dTextMesh>("newGameMultiplier").text = FPI.moneyMultWithNewGame.ToString();
		}

		UpdateMoneyachiCard();

		ShowDebriefStep12();
	}
	
	/// <summary>
	/// Each multiplierStep is the running product rounded to one decimal with RoundToInt(x*10)/10,
	/// so 1.26 becomes 1.3. Example: pickpocket 1.5, new game 2, doubleMoney and run multiplier 2.5
	/// give 1.5, then 3.0, then 6.0, then 15.0.
	/// </summary>
	private void ShowDebriefStep12(){
		finishedGolds = false;
		float myMultiplier = MainChar.instance.pickpocket;
		multiplierStep1 = Mathf.RoundToInt(myMultiplier*10)/10f;
		if(SaveObject.Get<Progress>().ngp>0){
			myMultiplier*=FPI.moneyMultWithNewGame;
		}
		multiplierStep4 = Mathf.RoundToInt(myMultiplier*10)/10f;
		if(GameMaster.playerStats.doubleMoney){
			myMultiplier*=2;
		}
		multiplierStep2 = Mathf.RoundToInt(myMultiplier*10)/10f;
		// The run multiplier counts only above 1, so a value of 1 or below leaves the product
		// unchanged.
		if(GameMaster.multiplier>1){
			myMultiplier*=GameMaster.multiplier;
		}
		multiplierStep3 = Mathf.RoundToInt(myMultiplier*10)/10f;

		// falseFinish is called on every active Currency object before killMoney is read.
		Currency[] currencies = GameObject.FindObjectsOfType<Currency>();
		int i = currencies.Length;
		while(i-->0){
			if(currencies[i].gameObject.activeInHierarchy){
				currencies[i].falseFinish();
			}
		}
		// The credit uses the unrounded product, while the cards scroll killMoney times the
		// rounded steps.
		totalCompiledCashThisRun = (long)(GameMaster.playerStats.killMoney*myMultiplier);
		ShowDebriefStep13(totalCompiledCashThisRun);
	}
	
	/// <summary>
	/// Static so that the static CompileCash and the after-sale top-up both see the last credited
	/// base amount.
	/// </summary>
	private static long totalCompiledCashThisRun;

	private void ShowDebriefStep13(long totalCompiledCashThisRun){
		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldCashThisRun");
		myFlashTextMesh.text = UI.spacify(GameMaster.playerStats.killMoney);

		myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCashThisRun");
		myFlashTextMesh.text = UI.spacify(0);
		

		shownAmount = 0;
		// The total label shows golds from before the credit. golds, earn2 and earn are all raised
		// by the full amount at once, so the balance does not wait for the animation.
		myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCash");
		myFlashTextMesh.text = UI.spacify(SaveObject.Get<Progress>().golds);
		SaveObject.Get<Progress>().golds+=totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn2+=totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn+=totalCompiledCashThisRun;
		ShowDebriefStep14();
		FPI.CheckEarn();
	}
	
	/// <summary>
	/// The button pages stay hidden until ScrollEnd shows allButtons again. The rift level shows
	/// only when portalOpen is set. The first scenario step starts after a delay of 20.
	/// </summary>
	private void ShowDebriefStep14(){
		UI.Get("fieldTotalCash").gameObject.SetActive(true);
		UI.Get("TotalCashThisRun").gameObject.SetActive(true);
		UI.GetPage("allButtons").Hide(true, false);
		UI.GetPage("allButtonsTimeAttack").Hide(true, false);
		UI.Get("startingCashField").gameObject.SetActive(true);
		if(SaveObject.Get<Progress>().portalOpen){
			UI.Get("riftLevel").gameObject.SetActive(true);
		}else{
			UI.Get("riftLevel").gameObject.SetActive(false);
		}
		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldRiftLevel");
		myFlashTextMesh.text = SaveObject.Get<Progress>().rift.ToString();
		PuppetMaster.WaitToDo(ShowDebriefStep1Finish, 20);
	}
	
	private void ShowDebriefStep1Finish(){
		NextDebrief();
	}
	
	/// <summary>
	/// The index is moved past each entry before that entry runs, and the loop stops at the first
	/// one that returns true. From 0 in the normal mode, NewHiDistance returns false and
	/// ShowDebriefShowPickpocket returns true, leaving debriefStep at 2. Once the array is used up,
	/// InDebrief is cleared.
	/// </summary>
	private void NextDebrief(){
		while(debriefStep<debriefScenario.Length && !debriefScenario[debriefStep++]()){}
		if(debriefStep>=debriefScenario.Length){
			InDebrief = false;
		}
	}
	
	/// <summary>
	/// When ngp is 0 or lower, the new game step returns false and never starts the timed double,
	/// so it is started here instead.
	/// </summary>
	private bool ShowDebriefShowPickpocket(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			return false;
		}
		if(!fastForward){
			PuppetMaster.WaitToDo(ShowDebriefShowPickpocket2, 30, "stepDebrief");
		}else{
			ShowDebriefShowPickpocket2();
		}
		if(SaveObject.Get<Progress>().ngp<=0){
			ShowDebriefShowDoubleTimed();
		}
		return true;
	}
	
	/// <summary>
	/// The counter tweens to amount-1 because the label shows the value plus one. With amount 5,
	/// the counter goes to 4, the label ends at 5, and the tween takes 0.8 + 4 × 0.05 = 1.0 second.
	/// </summary>
	private void ScrollToAmountOfFriends(int amount){
		amount--;
		if(twe1 != null) twe1.Kill(false);
		if(twe2 != null) twe2.Kill(false);
		twe1 = DOTween.To(()=>numFriendBonusShown, x=> numFriendBonusShown = x, amount, 0.8f + amount*.05f);
		updateTime = 3;
		numFriendToShow = 0;
		twe2 = DOTween.To(()=>updateTime, x=> updateTime = x, 20, 0.8f + amount*.05f).SetEase(Ease.OutQuad).OnUpdate(UpdateScrollFriends).OnComplete(()=>{ScrollEndFriends(amount);});
		if(fastForward){
			twe1.Complete();
			twe2.Complete();
		}
	}

	/// <summary>
	/// Sets the exact final value, redraws once, and continues the scenario after a delay of 30.
	/// </summary>
	private void ScrollEndFriends(int amount){
		numFriendBonusShown = amount;
		UpdateScrollFriends();
		Debug.Log(numFriendBonusShown);
		PuppetMaster.WaitToDo(()=>{NextDebrief();}, 30);
	}

	/// <summary>
	/// Runs on each pacing update. Each new counter value adds the next friend 30 units right of
	/// the list's rightmost edge, refreshes the list's renderers, and bumps the label from 1.25
	/// back to 1.
	/// </summary>
	void UpdateScrollFriends(){
		if(facebookFriends==null) return;
		if(numFriendBonusShown>0 && lastFriend != numFriendBonusShown+1){
			lastFriend = numFriendBonusShown+1;
			if(facebookFriends.Count>numFriendToShow){
				GameObject newFriend = facebookFriends[numFriendToShow++].GetGameObject(GS.FBManager.friendInMultSection);
				newFriend.SetActive(true);
				newFriend.transform.parent = UI.Get("FriendsList").transform;
				Vector3 pos = UI.Get("FriendsList").transform.position;
				pos.x = UI.Get<CenterMe>("FriendsList").rightMost + 30;
				newFriend.transform.position = pos;
				UI.Get<CenterMe>("FriendsList").GetRends();
				SoundPopFriend();
			}
			UI.Get<tk2dTextMesh>("fieldFriendMultiplier").text = UI.spacify(numFriendBonusShown+1);
			UI.Get<tk2dTextMesh>("fieldFriendMultiplier").transform.localScale = new Vector3(1.25f, 1.25f, 1f);
			if(twe3 != null) twe3.Kill(false);
			twe3 = UI.Get<tk2dTextMesh>("fieldFriendMultiplier").transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
		}

	}
	
	/// <summary>
	/// The number takes 1.5 s and the pacing tween takes 1.52 s, so ScrollEnd fires after the last
	/// value is reached. Killing the old tweens with false skips their OnComplete, so only the
	/// newest scroll ends with ScrollEnd.
	/// </summary>
	private void ScrollToAmount(long amount){
		if(twe1 != null) twe1.Kill(false);
		if(twe2 != null) twe2.Kill(false);
		twe1 = DOTween.To(()=>shownAmount, x=> shownAmount = x, amount, 1.5f);
		updateTime = 3;
		twe2 = DOTween.To(()=>updateTime, x=> updateTime = x, 20, 1.52f).SetEase(Ease.Linear).OnUpdate(UpdateScroll).OnComplete(()=>{ScrollEnd(amount);});
		// Completing both tweens jumps the number to its target and fires ScrollEnd at once.
		if(fastForward){
			twe1.Complete();
			twe2.Complete();
		}
	}

	/// <summary>
	/// The points version: both tweens take 0.5 s, the pop interval rises to 10, and the end goes
	/// to ScrollEnd2.
	/// </summary>
	private void ScrollToAmount2(long amount){
		if(twe1 != null) twe1.Kill(false);
		if(twe2 != null) twe2.Kill(false);
		twe1 = DOTween.To(()=>shownAmount, x=> shownAmount = x, amount, 0.5f);
		updateTime = 3;
		twe2 = DOTween.To(()=>updateTime, x=> updateTime = x, 10, 0.5f).SetEase(Ease.Linear).OnUpdate(UpdateScroll2).OnComplete(()=>{ScrollEnd2(amount);});
		if(fastForward){
			twe1.Complete();
			twe2.Complete();
		}
	}

	/// <summary>
	/// The buttons return and saveMe is set after a delay of 40. This is tagged "stepDebrief",
	/// although FinishDebrief does nothing in time attack.
	/// </summary>
	private void ScrollEnd2(long amount){
		PuppetMaster.WaitToDo(()=>{
			UI.GetPage("allButtonsTimeAttack").Show();
			UI.GetPage("leaderboardContinue").Hide();
			FPI.saveMe = true;
		}, 40, "stepDebrief");

		BumpPop(UI.Get("fieldTotalPoints").transform);
		UI.Get<tk2dTextMesh>("fieldTotalPoints").text = UI.spacify(amount);
	}
	/// <summary>
	/// Pops when the update count reaches the current interval: at first every third update, near
	/// the end every tenth.
	/// </summary>
	private void UpdateScroll2(){
		if(++curUpdateTime>=updateTime){
			PopScroll2();
		}
	}
	/// <summary>
	/// The previous shrink tween is killed first, so bumps do not stack on the label.
	/// </summary>
	private void PopScroll2(){
		SoundPopCash();
		curUpdateTime = 0;
		UI.Get<tk2dTextMesh>("fieldTotalPoints").text = UI.spacify(shownAmount);
		UI.Get<tk2dTextMesh>("fieldTotalPoints").transform.localScale = new Vector3(1.25f, 1.25f, 1f);
		if(twe3 != null) twe3.Kill(false);
		twe3 = UI.Get<tk2dTextMesh>("fieldTotalPoints").transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
	}
	/// <summary>
	/// The exact amount replaces the last tweened value. The total field already includes this
	/// run's credit from ShowDebriefStep13.
	/// </summary>
	private void ScrollEnd(long amount){
		UI.Get("fieldTotalCash").gameObject.SetActive(true);
		BumpPop(UI.Get("fieldTotalCash").transform);
		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCashThisRun");
		myFlashTextMesh.text = UI.spacify(amount);
		myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCash");
		myFlashTextMesh.text = UI.spacify(SaveObject.Get<Progress>().golds);
		UI.GetPage("allButtons").Show();
		SoundPopCash();
	}
	
	/// <summary>
	/// The pitch rises by 0.02 per pop: starting from 0.6, the tenth pop plays at 0.8. The pitch is
	/// set only when Play returns an object.
	/// </summary>
	private void SoundPopCash(){
		tonality+=0.02f;
		cashPopAud = AudioController.Play("BB3_SFX_Coins_Total_Pop_Up_Sound");
		if(cashPopAud){
			cashPopAud.pitch = tonality;
		}
	}

	private void SoundPopFriend(){
		tonality+=0.02f;
		cashPopAud = AudioController.Play("Toto_pop");
		if(cashPopAud){
			cashPopAud.pitch = tonality;
		}
	}

	private void UpdateScroll(){
		if(++curUpdateTime>=updateTime){
			PopScroll();
		}
	}
	private void PopScroll(){
		SoundPopCash();
		curUpdateTime = 0;
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").text = UI.spacify(shownAmount);
		UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").transform.localScale = new Vector3(1.25f, 1.25f, 1f);
		if(twe3 != null) twe3.Kill(false);
		twe3 = UI.Get<tk2dTextMesh>("fieldTotalCashThisRun").transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
	}
	
	/// <summary>
	/// From here FinishDebrief may skip ahead. The pickpocket card always shows, but it sets the
	/// total and continues the scenario only while finishedGolds is false.
	/// </summary>
	private void ShowDebriefShowPickpocket2(){
		canFastForward=true;
		ShowDebriefShowCashThisRun2();
		UI.Get<UIDebriefCard>("pickpocketCard").Show();
		
		if(!finishedGolds){
			tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalMultiplier");
			myFlashTextMesh.text = multiplierStep1.ToString();
		
			BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
			ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep1));
			NextDebrief();
		}
	}
	
	/// <summary>
	/// Scales the item up to 1.75 and eases it back to 1 over 0.2 s.
	/// </summary>
	private void BumpPop(Transform item){
		item.localScale = new Vector3(1.75f, 1.75f, 1f);
		item.DOScale(1, 0.2f).SetEase(Ease.OutQuad);
	}
	
	/// <summary>
	/// Not part of debriefScenario. It is started from the pickpocket or new game step and only
	/// raises "callPaypals" when doubleMoney is set. The card itself comes from
	/// ShowDebriefShowDoubleTimed2.
	/// </summary>
	private bool ShowDebriefShowDoubleTimed(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			return false;
		}
		if(GameMaster.playerStats.doubleMoney){
			Master.caller.Call("callPaypals");
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Shows the timed double card and, unless finishedGolds is set, scrolls killMoney times the
	/// second step. Unlike the other cards, it does not call NextDebrief.
	/// </summary>
	public void ShowDebriefShowDoubleTimed2(){
		UI.Get<UIDebriefCard>("timedDoubleCard").Show();
		
		if(!finishedGolds){
			tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalMultiplier");
			myFlashTextMesh.text = multiplierStep2.ToString();
		
			BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
			ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep2));
		}
	}
	
	private bool ShowDebriefShowDoublePerma(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			return false;
		}
		// Below 1.1 no card is shown. The moneyachi button pops in after a delay of 30 when NLM is
		// under 2.9, and false lets the scenario go straight to the save.
		if(GameMaster.multiplier<1.1f){
			if(SaveObject.Get<KongStats>().NLM < 2.9f){
				PuppetMaster.WaitToDo(ShowDebriefShowDoublePermaJustButton, 30, "stepDebrief");
			}
			return false;
		}
		if(!fastForward){
			PuppetMaster.WaitToDo(ShowDebriefShowDoublePerma2, 60, "stepDebrief");
		}else{
			ShowDebriefShowDoublePerma2();
		}
		return true;
	}
	
	/// <summary>
	/// The button grows from zero to full size with an overshoot ease over 0.3 s.
	/// </summary>
	private void ShowDebriefShowDoublePermaJustButton(){
		UI.Get("bt_goToMoneyachi").gameObject.SetActive(true);
		UI.Get("bt_goToMoneyachi").transform.localScale = new Vector3(0f, 0f, 1f);
		UI.Get("bt_goToMoneyachi").transform.DOScale(1,0.3f).SetEase(Ease.OutBack);
		UI.Get("urgentToRecharge").gameObject.SetActive(SaveObject.Get<KongStats>().NLM<1.1f);
	}
	
	/// <summary>
	/// finishedGolds is set first, so any earlier card whose delayed action fires later cannot
	/// overwrite this final total. The clip flip follows after a delay of 6 unless bg is set, and
	/// NextDebrief then reaches SaveAtDebriefEnd.
	/// </summary>
	private void ShowDebriefShowDoublePerma2(){
		finishedGolds=true;
		bool skipFuels = GameMaster.multiplier<=1.1f;
		UI.Get<UIDebriefCard>("permaDoubleCard").Show(skipFuels);
		if(!SaveObject.Get<KongStats>().bg){
			PuppetMaster.WaitToDo(ShowDoublePermaFlip, 6);
		}
		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalMultiplier");
		myFlashTextMesh.text = multiplierStep3.ToString();
	
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep3));

		NextDebrief();
	}

	/// <summary>
	/// The button is shown when firstCharge is false, NL is 0 or lower and NLM is under 2.9. With a
	/// run multiplier above 1.1, the clip is set to NL/15, so an NL of 6 gives 0.4.
	/// </summary>
	private void ShowDoublePermaFlip(){
		if(!SaveObject.Get<KongStats>().firstCharge && SaveObject.Get<KongStats>().NL<=0 && SaveObject.Get<KongStats>().NLM<2.9f){
			UI.Get("bt_goToMoneyachi").gameObject.SetActive(true);
			UI.Get("urgentToRecharge").gameObject.SetActive(false);
			UI.Get("bt_goToMoneyachi").transform.localScale = new Vector3(1f, 1f, 1f);
		}
		(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<Renderer>().enabled = true;
		if(GameMaster.multiplier>1.1f){
			(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<tk2dClippedSprite>().clipBottomLeft = new Vector2(0, SaveObject.Get<KongStats>().NL /15f);
		}else{
			(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<tk2dClippedSprite>().clipBottomLeft = new Vector2(0, 0);
		}
	}
	
	/// <summary>
	/// In time attack this step is the points tally. Points are (numFriendBonusShown + 1) times one
	/// hundredth of the distance, so no friend bonus and a distance of 52345 give 523. They are
	/// added to the saved total before the counter scrolls.
	/// </summary>
	private bool ShowDebriefShowDoubleNewGame(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			shownAmount = 0;

			tonality = 0.6f;

			UI.Get("fieldTotalPoints").gameObject.SetActive(true);
			UI.Get<tk2dTextMesh>("fieldTotalPoints").text = UI.spacify(shownAmount);
			int amountThisRun = (numFriendBonusShown +1) * (int)(GameHelper.instance.distance*0.01f);
			SaveObject.Get<Progress>().timeAttackTotalPoints += amountThisRun;
			ScrollToAmount2(amountThisRun);
			UI.Get<CandyBar>("CandyBarInDebrief").UpdateGauge(FPI.GetAmountOfCandiesRaw(), FPI.amountOfAssignedCandies, SaveObject.Get<Progress>().timeAttackTotalPoints, false);
			return true;
		}
		// Only with ngp above 0 does the new game card show. Its delayed action then continues the
		// scenario, and the timed double is started here.
		if(SaveObject.Get<Progress>().ngp<=0){
			return false;
		}
		if(!fastForward){
			PuppetMaster.WaitToDo(ShowDebriefShowDoubleNewGame2, 30, "stepDebrief");
		}else{
			ShowDebriefShowDoubleNewGame2();
		}
		ShowDebriefShowDoubleTimed();
		return true;
	}
	
	/// <summary>
	/// Unless finishedGolds is set, this scrolls killMoney times the new game step and moves the
	/// scenario on.
	/// </summary>
	private void ShowDebriefShowDoubleNewGame2(){
		UI.Get<UIDebriefCard>("newGameCard").Show();
		
		if(!finishedGolds){
			tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalMultiplier");
			myFlashTextMesh.text = multiplierStep4.ToString();
		
			BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
			ScrollToAmount((long)(GameMaster.playerStats.killMoney*multiplierStep4));
			NextDebrief();
		}
	}
	
	/// <summary>
	/// Not part of debriefScenario. It reveals the run cash field after a delay of 60, or at once
	/// when fast-forwarding, and is skipped in time attack.
	/// </summary>
	private bool ShowDebriefShowCashThisRun(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			return false;
		}
		if(!fastForward){
			PuppetMaster.WaitToDo(ShowDebriefShowCashThisRun2, 60, "stepDebrief");
		}else{
			ShowDebriefShowCashThisRun2();
		}
		return true;
	}
	
	private void ShowDebriefShowCashThisRun2(){
		UI.Get("TotalCashThisRun").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Not part of debriefScenario. It continues the scenario after a delay of 20, or at once when
	/// fast-forwarding.
	/// </summary>
	private bool ShowDebriefShowDistance(){
		if(!fastForward){
			PuppetMaster.WaitToDo(ShowDebriefShowDistance2, 20, "stepDebrief");
		}else{
			ShowDebriefShowDistance2();
		}
		return true;
	}
	
	private void ShowDebriefShowDistance2(){
		NextDebrief();
	}
	
	/// <summary>
	/// The last scenario step. It saves unless the opponent tutorial is running, and returns false
	/// so NextDebrief runs past the end and clears InDebrief.
	/// </summary>
	private bool SaveAtDebriefEnd(){
		if(!FPI.inst.firstOpponentTuto){
			SaveObject.progressCloud = FPI.RealProgress();
			SaveObject.Save();
		}
		
		return false;
	}
	
	/// <summary>
	/// The best distance is divided by 100 and truncated before submitting, so 123456 is sent as
	/// 1234. Rift runs submit the rift best to the same stat and leaderboard as normal runs.
	/// Returns false so the scenario goes straight on.
	/// </summary>
	internal bool NewHiDistance(){
		if(SaveObject.Get<Progress>().timeAttackOpen){
			FPI.PostScore();
			KongregateAPI.GetAPI().Stats.Submit("stopwatchdistance", (long)(SaveObject.Get<Progress>().bestDistanceTA*0.01f));
			MissionMaster2.Set("timeAttackHiScore", SaveObject.Get<Progress>().bestDistanceTA*0.01f);

			// Leaderboard reports go through Unity's Social API only when a local user is signed
			// in. The result callback is ignored.
			if(Social.Active.localUser != null && Social.Active.localUser.authenticated){
				Social.Active.ReportScore((long)(SaveObject.Get<Progress>().bestDistanceTA*0.01f), FPI.inst.androidLeaderboardDictionairy["leaderboard_02"], success => {});
			}
		} else if (GameHelper.instance.riftLevel > 0){
			KongregateAPI.GetAPI().Stats.Submit("maxdistance", (long)(SaveObject.Get<Progress>().bestDistanceRift*0.01f));
			if(Social.Active.localUser != null && Social.Active.localUser.authenticated){
				Social.Active.ReportScore((long)(SaveObject.Get<Progress>().bestDistanceRift*0.01f), FPI.inst.androidLeaderboardDictionairy["leaderboard_01"], success => {});
			}
		}else{
			KongregateAPI.GetAPI().Stats.Submit("maxdistance", (long)(SaveObject.Get<Progress>().bestDistance*0.01f));
			if(Social.Active.localUser != null && Social.Active.localUser.authenticated){
				Social.Active.ReportScore((long)(SaveObject.Get<Progress>().bestDistance*0.01f), FPI.inst.androidLeaderboardDictionairy["leaderboard_01"], success => {});
			}
		}
		
		// The record marker is shown only when flagged and only outside a rift.
		if(willShowBestDist && !MainChar.instance.inRift){
			HiDistance2();
		}
		return false;
	}
	
	/// <summary>
	/// Spawns the record field 800 units above the character and 100 units toward the camera,
	/// parented to the level container so it moves with the level.
	/// </summary>
	private void HiDistance2(){
		GameMaster.caller.Call("beginDebrief");
		if(bestDistanceSymb != null){
			MainChar.instance.DestroyBestDist();
		}
		GameObject newThing = Puppet.instantiate("Backgrounds/HiDistanceField", MainChar.instance.gameObject.transform.position + new Vector3(0,800,-100), null);
		newThing.transform.parent = GameHelper.instance.levelContainer;
		newThing.GetComponent<HiDistance>().ShowNewRecord();
	}

	/// <summary>
	/// Skips the rest of the cash tally. It does nothing before the first card or in time attack. A
	/// pending "stepDebrief" action runs now and is then cancelled so it does not run twice. If
	/// none is pending, the next step starts directly.
	/// </summary>
	internal void FinishDebrief(){
		if(!canFastForward || SaveObject.Get<Progress>().timeAttackOpen){
			return;
		}
		fastForward=true;
		if(PuppetMaster.GetStaticPuppet(GameState.Debrief).GetWaitToDo("stepDebrief") != null){
			PuppetMaster.GetStaticPuppet(GameState.Debrief).GetWaitToDo("stepDebrief").ExecuteNow();
			PuppetMaster.CancelWaitToDo("stepDebrief", GameState.Debrief);
		}else{
			NextDebrief();
		}
		// Completing the tweens sends the counters to their targets and fires ScrollEnd.
		if(twe1 != null) twe1.Complete();
		if(twe2 != null) twe2.Complete();
	}
	
	/// <summary>
	/// Credits the run without the animated tally. Unlike ShowDebriefStep12, it applies the run
	/// multiplier even when it is 1 or below and does not round.
	/// </summary>
	internal static void CompileCash(){
		float myMultiplier = MainChar.instance.pickpocket;
		if(SaveObject.Get<Progress>().ngp>0){
			myMultiplier*=FPI.moneyMultWithNewGame;
		}
		if(GameMaster.playerStats.doubleMoney){
			myMultiplier*=2;
		}
		myMultiplier*=(GameMaster.multiplier);
		
		Currency[] currencies = GameObject.FindObjectsOfType<Currency>();
		int i = currencies.Length;
		while(i-->0){
			if(currencies[i].gameObject.activeInHierarchy){
				currencies[i].falseFinish();
			}
		}
		totalCompiledCashThisRun = (long)(GameMaster.playerStats.killMoney*myMultiplier);
		

		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldCashThisRun");
		myFlashTextMesh.text = UI.spacify(GameMaster.playerStats.killMoney);

		myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCashThisRun");
		myFlashTextMesh.text = UI.spacify(0);
		

		myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalCash");
		myFlashTextMesh.text = UI.spacify(SaveObject.Get<Progress>().golds);
		SaveObject.Get<Progress>().golds+=totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn2+=totalCompiledCashThisRun;
		SaveObject.Get<KongStats>().earn+=totalCompiledCashThisRun;
	}
	
	/// <summary>
	/// Stops the countdown refresh started by the moneyachi card.
	/// </summary>
	public void OnCloseDebrief(){
		Master.caller.CancelListen("UpdateTime", OntimeUpdate);
	}
	/// <summary>
	/// Raises the run multiplier to 4 after a purchase. Only the difference is credited. Example:
	/// multiplier 2 gives remainder 1, so the credit is total × 1 and the counter scrolls to total
	/// × 2 (the base × 4). The total carries the old multiplier only when it was above 1.
	/// </summary>
	public void ShowDebriefShowDoublePerma2AfterSale(){
		float remainder = 4/Mathf.Max(1f, GameMaster.multiplier)-1;
		GameMaster.multiplier = 4;
		
		inst.ScrollToAmount((long)(totalCompiledCashThisRun*(1f+remainder)));
		SaveObject.Get<Progress>().golds+=(long)(totalCompiledCashThisRun*remainder);
		SaveObject.Get<KongStats>().earn2+=(long)(totalCompiledCashThisRun*remainder);
		SaveObject.Get<KongStats>().earn+=(long)(totalCompiledCashThisRun*remainder);
		FPI.CheckEarn();
		// After a delay of 4, ShowDebriefAfterSale2 hides the button and the clip overlay.
		PuppetMaster.WaitToDo(ShowDebriefAfterSale2, 4);
		UI.Get<UIDebriefCard>("permaDoubleCard").Show();
		
		// The total multiplier is rebuilt with the new run multiplier of 4. Pickpocket 1.5 with no
		// new game and no timed double gives 6.0.
		float myMultiplier = MainChar.instance.pickpocket;
		
		if(SaveObject.Get<Progress>().ngp>0){
			myMultiplier*=FPI.moneyMultWithNewGame;
		}
		
		if(GameMaster.playerStats.doubleMoney){
			myMultiplier*=2;
		}
		if(GameMaster.multiplier>1){
			myMultiplier*=GameMaster.multiplier;
		}
		
		multiplierStep3 = Mathf.RoundToInt(myMultiplier*10)/10f;

		tk2dTextMesh myFlashTextMesh = UI.Get<tk2dTextMesh>("fieldTotalMultiplier");
		myFlashTextMesh.text = multiplierStep3.ToString();
		
		myFlashTextMesh = UI.Get<tk2dTextMesh>("moneyachiMult");
		myFlashTextMesh.text = "4";
		
		BumpPop(UI.Get<tk2dTextMesh>("fieldTotalMultiplier").transform);
		UI.Get("urgentToRecharge").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides the recharge button, the clip overlay and both counters, leaving only the multiplier
	/// container visible.
	/// </summary>
	private void ShowDebriefAfterSale2(){
		UI.Get("bt_goToMoneyachi").gameObject.SetActive(false);
		(UI.Get("permaDoubleCard").transform.Find("percentClip")).GetComponent<Renderer>().enabled = false;
		UI.Get("numAvailableMoneyachiMult").gameObject.SetActive(false);
		UI.Get("moneyachiMultCont").gameObject.SetActive(true);
		UI.Get("nextAvailableMoneyachiMult").gameObject.SetActive(false);
	}
}
