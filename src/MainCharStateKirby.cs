/*
 * Runs a clicking minigame as a special state of the main character. OnStart sets the flags, plays
 * the intro and schedules three delayed steps: spawning the thrower, a one-time tutorial popup,
 * and SetMyY, which enables clicking. Catchable objects queue themselves through AddCanBeCaught. A
 * click either eats the oldest queued one or does an empty punch with a cooldown. OnUpdate bobs
 * the character on a sine wave scaled by flameSize. MissedOne jams the character and stops
 * clicking, and OnFinish or OnLand ends the state with effects and a catch counter.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class MainCharStateKirby : MainCharState
{
    /// <summary>
    /// Resting height recorded by SetMyY; OnUpdate treats 0 as "not yet recorded" and skips the
    /// pull-back until then.
    /// </summary>
    private float myY;

    public MainCharStateKirby(){}

    /// <summary>
    /// Phase of the bob in OnUpdate; each update adds (flameSize+2.5)*0.03, so 0.225 at flameSize
    /// 5.
    /// </summary>
    float sinePhase1 = 0.5f;
    /// <summary>
    /// Queued in arrival order; a successful munch always eats index 0.
    /// </summary>
    List<KirbyToCatch> myToCatches = new List<KirbyToCatch>();

    /// <summary>
    /// OnClick needs both canClick and canClick2; canClick2 turns on only in SetMyY, while canClick
    /// is cleared by a miss or empty munch and restored by Reenable or Eat.
    /// </summary>
    bool canClick;
    bool canClick2;
    bool finished;
    bool succeeded;
    bool munching;
    bool finishing;
    float _flameSize;
    bool ready;
    bool crashing;
    TomatoCounter counter;
    /// <summary>
    /// Count of successful catches, passed to the TomatoCounter.
    /// </summary>
    int number;

    /// <summary>
    /// The setter also scales bullRocket by value*0.3 on x and y, so 5 gives a scale of 1.5.
    /// </summary>
    float flameSize {
        get{ return _flameSize; }
        set{
            _flameSize = value;
            MainCharState.myChar.bullRocket.transform.localScale = new Vector3(value*0.3f, value*0.3f, 1);
        }
    }

    public override void OnStart()
    {
        GameHelper.instance.hasAlreadyPlayedCookinator = true;
        MissionMaster2.Call("startSpecial");
        AudioController.Play("BB3_SFX_Wizard_Activate");
        canClick = true;
        canClick2 = false;
        MainCharState.myChar.inNormalState = false;
        base.OnStart();
        MainCharState.myChar.playAnim("cookinator", true);
        MainCharState.pup.WaitToDo(SpawnThrower, 1);
        MainCharState.myChar.repositionCam(new Vector2(MainCharState.myChar.defaultCamPos.x, 300f), 0.1f, Ease.OutQuad);
        // Random.Range with ints excludes the upper bound, so this passes 38 to 42; vY itself is
        // zeroed at the end of OnStart.
        MainCharState.myChar.SetvYAfter(UnityEngine.Random.Range(38,43));
        finished = false;
        succeeded = false;

        // The tutorial shows only once: both the run's event list and saved progress get marked.
        if(!GameMaster.playerStats.specialEvents.Contains(SpecialEvent.FirstKirbyHit) && !SaveObject.Get<Progress>().sawKirby){
            GameMaster.playerStats.specialEvents.Add(SpecialEvent.FirstKirbyHit);
            SaveObject.Get<Progress>().sawKirby = true;
            MainCharState.pup.WaitToDo(()=>{
                UI.GetPage("pop_tutoCookinator").Show();
            }, 15);
        }

        flameSize = 5f;

        ready = false;

        MainCharState.myChar.bullRocket.SetActive(true);

        counter = null;

        number = 0;

        MainCharState.myChar.vY = 0;
        myY = 0f;
        MainCharState.pup.WaitToDo(SetMyY, 40);
    }

    /// <summary>
    /// Captures the height after the start delay, sets the shared aim height from tomatoSplash, and
    /// only then allows clicks.
    /// </summary>
    void SetMyY(){
        myY = MainCharState.myChar.transform.position.y;
        KirbyToCatch.yToAim = MainCharState.myChar.tomatoSplash.transform.position.y;
        canClick2 = true;
    }

    void SpawnThrower(){
        Puppet.instantiate("enemies/KirbyThrower", new Vector3(MainCharState.myChar.x, MainCharState.myChar.y, MainChar.instance.transform.position.z - 0.6f));
    }

    /// <summary>
    /// Cancelling "flapCooldown" keeps a pending Reenable from turning clicks back on. The crashing
    /// flag makes OnUpdate stop driving vY and stop pulling toward myY.
    /// </summary>
    internal void MissedOne(KirbyToCatch kirbyToCatch)
    {
        MainCharState.pup.CancelWaitToDo("flapCooldown");
        canClick = false;
        crashing = true;
        GameMaster.caller.Call("MissedOneTomate");

        if(!finishing){
            finishing = true;
        }
        
        AudioController.Play("gummy_squash", 3);

        // Two splashes offset 40 and 20 on x; SplurtMe below uses the second one's color and
        // position.
        ParticleSystem part = Puppet.instantiate("MainCharEffects/EnemyExplosionByCottonSplurt", MainCharState.myChar.tomatoSplash.transform.position + new Vector3(40f,0f,20f)).GetComponent<ParticleSystem>();
        part.startColor = new Color(239f/255f, 48f/255f, 66f/255f, 0.8f);
        part = Puppet.instantiate("MainCharEffects/EnemyExplosionByCottonSplurt", MainCharState.myChar.tomatoSplash.transform.position + new Vector3(20f,0f,20f)).GetComponent<ParticleSystem>();
        part.startColor = new Color(239f/255f, 48f/255f, 66f/255f, 0.8f);

        MainCharState.pup.WaitToDo(CrashPhase2, 5);

        AudioController.Play("BB3_SFX_Cotton_Candy_Crash_Whistle", 0.33f);

        MainCharState.myChar.SplurtMe(part.startColor, part.transform.position);

        MainCharState.myChar.playAnim("cookinatorJammed", true);

        // The counter appears here only after 5 or more catches; otherwise OnFinish creates it,
        // and the null check keeps there from being two.
        if(counter == null && number >= 5){
            counter = Puppet.instantiate("MainCharEffects/TomatoCounter", MainCharState.myChar.transform.position).GetComponent<TomatoCounter>();
            counter.Set(number);
        }

        MainCharState.myChar.tomatoSplash.SetActive(true);
    }

    void CrashPhase2(){
        MainCharState.myChar.activateBoucaneAfterBurn();
    }

    void GetExploded(){
        MainCharState.myChar.QuitSpecial();
    }

    internal void AddCanBeCaught(KirbyToCatch kirbyToCatch)
    {
        myToCatches.Add(kirbyToCatch);
    }

    /// <summary>
    /// Guarded by finished, which OnStart resets, so Finish runs once per start.
    /// </summary>
    void OnFinishFlappyGame(){
        if(finished) return;
        finished = true;
        Finish();
    }

    internal void GoToSameHeightAsCook(float y)
    {
        // Stored under "gotoY"; on completion Ready starts the flame decay in OnUpdate.
        MainCharState.pup.Tween("gotoY",  MainCharState.myChar.transform.DOMoveY(y, 0.6f).SetEase(Ease.OutQuad).OnComplete(Ready));
    }

    void Ready(){
        ready = true;
    }

    public void Finish(){
        MainCharState.myChar.QuitSpecial();
    }

    public override void OnClick (){
        if(canClick && canClick2)
        {
            Munch();
        }
    }

    internal void EatForReal(KirbyToCatch kirbyToCatch)
    {
        CloseMouthFull();
    }

    public override void OnUpdate (){
        base.OnUpdate ();

        if(ready){
            // Each step maps f to f*0.995+0.005, which settles toward 1; from 5 the next value is
            // 4.98.
            flameSize *= 0.995f;
            flameSize += 0.005f;
        } 

        sinePhase1+=(flameSize+2.5f)*0.03f;

        if(crashing)
        {
            
        }
        else if(canClick){
            // Amplitude is (flameSize+3)*0.55, e.g. 4.4 at flameSize 5.
            MainCharState.myChar.vY = Mathf.Sin(sinePhase1)*(flameSize+3)*0.55f;
        }else{
            MainCharState.myChar.vY = 0;
        }

        // Tilt in degrees follows vY, 1.2 degrees per unit.
        MainCharState.myChar.transform.rotation = Quaternion.Euler(0, 0, MainCharState.myChar.vY*1.2f);

        Vector3 p = MainCharState.myChar.transform.position;
        // Moves 20% of the gap only when more than 30 away: 100 off becomes 80 off.
        if(!crashing && myY != 0 && Mathf.Abs(p.y - myY) > 30f && canClick){
            p.y = Mathf.Lerp(p.y, myY, 0.2f);
            MainCharState.myChar.transform.position = p;
        }
    }

    /// <summary>
    /// The hit animation always plays; on a catch, the resting animation returns after a delay of 5
    /// under "closeMouthAnim".
    /// </summary>
    void Munch(){
        AudioController.Play("PinataHit");
        MainCharState.myChar.playAnim("cookinatorHit", true);
        if(myToCatches.Count > 0){
            SuccessMunch();
            MainCharState.pup.WaitToDo(()=>{MainCharState.myChar.playAnim("cookinator", true);}, 5, "closeMouthAnim");
        }else{
            EmptyMunch();
        }
    }

    /// <summary>
    /// Each catch grows the flame by 1.5 and generalSpeed by 5.
    /// </summary>
    void SuccessMunch(){
        flameSize+=1.5f;
        Eat(myToCatches[0]);
        MainCharState.myChar.generalSpeed += 5f;
        GameMaster.caller.Call("KirbyToCatchCaught");

        number++;
    }

    void CloseMouthFull(){
        AudioController.Play("BB3_SFX_Cactus_Activate", 0.8f);
        ParticleSystem part = Puppet.instantiate("MainCharEffects/TomatoSplurt", MainCharState.myChar.tomatoSplash.transform.position + new Vector3(40f,0f,20f)).GetComponent<ParticleSystem>();
        part.startColor = new Color(239f/255f, 48f/255f, 66f/255f, 0.8f);
    }

    /// <summary>
    /// Locks clicks for 20 under "flapCooldown" so MissedOne can cancel it. It drops 170 units in
    /// 0.1s, then returns to myY over 0.26s after a 0.1s delay.
    /// </summary>
    void EmptyMunch(){
        canClick = false;
        MainCharState.pup.WaitToDo(Reenable, 20, "flapCooldown");
        MainCharState.pup.WaitToDo(CloseMouthEmpty, 5);

        MainCharState.pup.Tween("punchDown", MainCharState.myChar.transform.DOMoveY(MainCharState.myChar.transform.position.y - 170, 0.1f).SetEase(Ease.OutQuart), MainCharState.myChar.transform.DOMoveY(myY, 0.26f).SetEase(Ease.InQuad).SetDelay(0.1f));
    }

    void Reenable(){
        canClick = true;
        MainCharState.myChar.playAnim("cookinator", true);
    }

    void CloseMouthEmpty(){
        AudioObject aud = AudioController.Play("BB3_SFX_Bear_Trap");
        if(aud != null)aud.pitch = 2;
        MainCharState.myChar.playAnim("cookinatorJammed", true);
    }

    /// <summary>
    /// Vertical and horizontal boosts and gummy landings have no effect while this state runs.
    /// </summary>
    public override void receiveVerticalBoost (float boost, float minBounce=18, bool isBigBoost=false, bool forceBoost=false, float bounceAbsorb=0)
    {

    }

    public override void receiveHorizontalBoost (float horizontalBoost, float strugglHelpPercent=0.5f, bool forceBoost=false)
    {

    }

    public override void OnLandOnGummy(BasicEnemy enem)
    {
    }

    public override void OnFinish ()
    {
        // Only created here if MissedOne didn't already; it is placed 400 units back on z.
        if (counter == null)
        {
            counter = Puppet.instantiate("MainCharEffects/TomatoCounter",
                MainCharState.myChar.transform.position + new Vector3(0, 0, -400)).GetComponent<TomatoCounter>();
            counter.Set(number);
        }

        GameMaster.caller.Call("FinishKIrbyThrower");
        base.OnFinish ();
        OnFinishFlappyGame();
        MainCharState.myChar.repositionCam(MainCharState.myChar.defaultCamPos, 0.1f, Ease.OutQuad);
        StopControlFor(10);
        MainCharState.myChar.bigExplosion();
        MainCharState.myChar.activateBoucaneAfterBurn();
        MainCharState.myChar.bullRocket.SetActive(false);
        MainCharState.myChar.tomatoSplash.SetActive(false);
    }

    /// <summary>
    /// Only animations whose name contains "flappy" are accepted in this state.
    /// </summary>
    public override bool IsAnimOk (string anim)
    {
        return anim.Contains("flappy");
    }

    /// <summary>
    /// Clicks come back on and the item leaves the queue after GetEaten.
    /// </summary>
    void Eat(KirbyToCatch toCatch){
        canClick = true;
        munching = false;
        toCatch.GetEaten();
        myToCatches.Remove(toCatch);
    }

    /// <summary>
    /// Landing ends the special and launches the character again. Immunity is set right away and
    /// cleared after a delay of 5.
    /// </summary>
    public override void OnLand (){
        MainCharState.myChar.QuitSpecial();
        MainCharState.myChar.receiveVerticalBoost(UnityEngine.Random.Range(15f,25f), UnityEngine.Random.Range(34f,37f), true, true);
        MainCharState.myChar.ZoomTo(0.7f, 0.55f, 1.2f, Ease.OutQuad, -1);

        MainCharState.pup.WaitToDo(()=>MainCharState.myChar.immune = false, 5);
        MainCharState.myChar.immune = true;
        MainCharState.myChar.midExplosion();

        MainCharState.myChar.receiveHorizontalBoost(GummyStats.flappyHorizontal*0.33f, 0.5f, true);

        GameHelper.instance.spawnParticles(MainChar.instance, "enemies/02_particles/KirbyEnd", 50, 0, 25, MainCharState.myChar.vY - 50, false);

        MissionMaster2.Call("touchGround");
    }
}
