/*
 * Drives a thrower enemy that spins, flies to a height level with the main character and lobs
 * KirbyBomb projectiles whose landings are spread apart in time. OnInstantiate resets state,
 * starts a nine-second tween that tightens the throw timings, and calls getSmashed, whose KickBack
 * leads to FindNewY. The first FindNewY pass ends its flight in BeginThrowing, which starts the
 * Throw chain. The sorted times list holds the pending landing times; Throw adds to it and
 * OnCaught drops the earliest. A miss or finish event stops throwing and sends the enemy off to
 * the right before it is pooled.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class KirbyThrower : BasicEnemy
{
    MeshRenderer rideRenderer;
    MeshRenderer wizRenderer;

    tk2dSpriteAnimator wizAnim;


    Vector3 moveTo;
    bool stopThrowing;
    /// <summary>
    /// Landing times of thrown projectiles, in Time.time seconds, not yet caught; sorted ascending
    /// after each add, so index 0 is the next landing.
    /// </summary>
    List<float> times = new List<float>();
    /// <summary>
    /// Range of flight times in seconds, x the lowest and y the highest.
    /// </summary>
    Vector2 minMaxThrowDelay;
    /// <summary>
    /// Range of waits between throws in seconds; Throw multiplies by 60 to get frames.
    /// </summary>
    Vector2 minMaxThrowTime;
    /// <summary>
    /// Smallest gap in seconds allowed between two landing times.
    /// </summary>
    float minTimeBetweenLandings;
    /// <summary>
    /// True until the first Throw runs; it makes FindNewY do the entry flight and stops the first
    /// Throw from scheduling the next one.
    /// </summary>
    bool initial;
    

    Transform myFourchette;

    protected override void Awake()
    {
        base.Awake();
        doesntGiveMoney = true;
        wizAnim = trans.Find("visual").GetComponent<tk2dSpriteAnimator>();
        wizRenderer = trans.Find("visual").GetComponent<MeshRenderer>();
        rideRenderer = trans.Find("riding").GetComponent<MeshRenderer>();
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        initial = true;
        spr.enabled = true;
        times.Clear();
        minMaxThrowDelay = new Vector2(0.8f, 1.3f);
        minMaxThrowTime = new Vector2(0.4f, 0.5f);
        minTimeBetweenLandings = 0.2f;

        stopThrowing = false;

        // Over t seconds the ease-in tweens shrink the landing gap from 0.2 to 0.075, widen the
        // flight range from 0.8–1.3 to 0.25–2, and cut the wait between throws from 0.4–0.5 to
        // 0.1–0.4, so the pace rises slowly at first and then quickly.
        float t = 9;
        pup.Tween("harder", new[]{
            DOTween.To(()=>minTimeBetweenLandings,x=>minTimeBetweenLandings=x, 0.075f,t).SetEase(Ease.InSine),
            DOTween.To(()=>minMaxThrowDelay,x=>minMaxThrowDelay=x, new Vector2(0.25f,2f),t).SetEase(Ease.InSine),
            DOTween.To(()=>minMaxThrowTime,x=>minMaxThrowTime=x, new Vector2(0.1f,0.4f),t).SetEase(Ease.InSine),
        });

        // Spawned one unit behind in z; KickBack and FindNewY move it along with the enemy until
        // BeginThrowing pools it.
        myFourchette = Puppet.instantiate("enemies/02_particles/fourchette", trans.position + new Vector3(0,0,1)).transform;

        // because it's hackish, need to reset this crap
        getSmashed();
        // Runs after getSmashed, so these are the values left in place after the reset.
        col.offset = new Vector2(30, 41f);
        col.radius = 100f;
        rideRenderer.enabled = false;
        wizRenderer.enabled = true;
        isDead = false;

        // After 28 frames SpawnChest shows the riding renderer and switches to the idle animation.
        pup.WaitToDo(SpawnChest, 28);

        transform.parent = null;

        // The same events reach every KirbyToCatch; the finish event is handled as a miss.
        pup.Listen("KirbyToCatchCaught", OnCaught);
        pup.Listen("MissedOneTomate", OnMissed);
        pup.Listen("FinishKIrbyThrower", OnMissed);

        wizAnim.Play("jump");

        // Resets the shared static height that every projectile aims for.
        KirbyToCatch.yToAim = 0;
    }

    void OnMissed()
    {
        // Only the tagged chain is cancelled; the untagged retry and the "throw2" wait are stopped
        // by the stopThrowing check in Throw.
        pup.CancelWaitToDo("throw");
        isDead = true;
        stopThrowing = true;

        // Slides 1400 units right over 2 s, then pools; isDead also makes update apply vX 20.
        pup.Tween("goaway", new []{
            transform.DOMoveX(transform.position.x + 1400, 2).SetEase(Ease.InSine).OnComplete(FinishKirby)
        });

    }

    void OnCaught()
    {
        // The list is sorted, so this drops the earliest pending landing.
        times.RemoveAt(0);
    }

    void FinishKirby()
    {
        pup.Pool();
    }


    public override void getSmashed()
    {
        AudioController.Play("BB3_SFX_Wizard_Impact");
        col.enabled = false;
        // KickBack calls FindNewY, so every hit also picks a new height.
        KickBack();
        GameHelper.instance.shaker.Shock(0.2f, new Vector2(18, 18), 9, 0.1f);
        MainChar.instance.receiveHorizontalBoost(GummyStats.flappyHorizontal * 0.5f, 0.33f);
        pup.CancelTween("ecrase");
    }

    public override void die()
    {
        pup.CancelWaitToDo("movingForward");
        // Tells listeners the flappy game is over before the base death runs.
        GameMaster.caller.Call("FinishFlappyGame");
        base.die();
    }

    void KickBack(bool doRot = true)
    {
        // Spins the enemy and its fourchette one full turn in 0.6 s; only the enemy's tween calls
        // finishKickBack.
        if (doRot)
        {
            transform.rotation = new Quaternion();
            pup.Tween("newShake", new[]{transform.DORotate(new Vector3(0,0,-360), 0.6f,RotateMode.FastBeyond360).SetEase(Ease.OutSine).OnComplete(finishKickBack),myFourchette.DORotate(new Vector3(0,0,-360), 0.6f,RotateMode.FastBeyond360).SetEase(Ease.OutSine)});
        }
        // Called at once, without waiting for the spin to end.
        FindNewY();
    }

    void finishKickBack()
    {
        transform.rotation = new Quaternion();
        // After the spin, the roaming loop starts 70 to 100 frames later.
        pup.WaitToDo(FindNewY, Random.Range(70,100));
    }

    void FindNewY()
    {
        float destinationY = 0;
        // Entry flight, capped at 2200 and 450 above the main character. Example: main character
        // at 1000 and y at 600 give a destination of 1450 and an overshoot of 1650; the enemy
        // rises to 1650 in 0.25 s, then falls to 1450 in 0.35 s, landing as the 0.6 s X move
        // finishes and calls BeginThrowing. The fourchette follows 30 units to the right and ends
        // 10 above.
        if (initial)
        {

            destinationY = Mathf.Min(2200, MainChar.instance.transform.position.y + 450);
            float overshootY = Mathf.Max(destinationY, y) + 200;
            pup.Tween("newPos", new[]{
                transform.DOMoveX(1250, 0.6f).SetEase(Ease.Linear).OnComplete(BeginThrowing),transform.DOMoveY(overshootY, 0.25f).SetEase(Ease.OutQuad), 
                transform.DOMoveY(destinationY, 0.35f).SetEase(Ease.InQuad).SetDelay(0.25f),
                myFourchette.DOMoveX(1280, 0.6f).SetEase(Ease.Linear), 
                myFourchette.DOMoveY(overshootY-200, 0.25f).SetEase(Ease.OutQuad), 
                myFourchette.DOMoveY(destinationY + 10, 0.35f).SetEase(Ease.InQuad).SetDelay(0.25f)
            });
            ((MainCharStateKirby)MainChar.instance.currentState).GoToSameHeightAsCook(destinationY);
        }
        else
        {
            // Roaming: a new height within 250 of the main character, capped at 2200 and reached
            // over 0.5–1 s; the loop repeats after 20–100 frames.
            destinationY = Mathf.Min(2200, MainChar.instance.transform.position.y + Random.Range(250f,-250f));
            pup.Tween("newPos", new[]{
                transform.DOMoveY(destinationY, Random.Range(0.5f, 1f)).SetEase(Ease.InOutQuad)
            });
            pup.WaitToDo(FindNewY, Random.Range(20,100));
        }
    }

    void BeginThrowing()
    {
        // Two throws are queued 10 and 65 frames later; only the second continues the chain, since
        // the first runs while initial is still true.
        myFourchette.GetComponent<Puppet>().Pool();

        pup.WaitToDo(Throw, 10, "throw");
        pup.WaitToDo(Throw, 65, "throw2");
    }

    void Throw()
    {

        // Needed because OnMissed does not cancel the untagged retry or the "throw2" wait.
        if (stopThrowing)
        {
            return;
        }


        float landingTime;

        int retries = 0;
        // the max and the min that I can touch whereas the times are not less than minTimeBetweenLandings
        // x is the min
        // y is the max 
        Vector2 range = new Vector2(Time.time,Time.time + 1000000f);
        float flightTime;
        // Each pass draws a flight time, finds the pending landings just before and after the
        // resulting landing time, and shrinks the window between them by minTimeBetweenLandings on
        // each side; the loop stops as soon as that window is not empty.
        do
        {
            
            
            float minTime = Time.time + 0f;
            float maxTime = Time.time + 1000000f;

            float idTime = maxTime;
            flightTime = UnityEngine.Random.Range(minMaxThrowDelay.x, minMaxThrowDelay.y);

            // Redrawn only once, so the result can still be above 1.5 once the range maximum is
            // past it.
            if (flightTime > 1.5f)
            {
                // wayayay too long ! 
                flightTime = UnityEngine.Random.Range(minMaxThrowDelay.x, minMaxThrowDelay.y);
            }
            landingTime = Time.time + flightTime;

            for (int i = -1; ++i < times.Count; )
            {
                if (times[i] > landingTime)
                {
                    maxTime = times[i];

                    if (i != 0)
                    {
                        minTime = times[i - 1];
                    }
                    break;
                }
            }

            // No pending landing comes later, so the last one is the lower neighbour and the upper
            // bound stays far off; with an empty list the lower bound stays at the current time.
            if (maxTime == idTime && times.Count > 0)
            {
                minTime = times[times.Count - 1];
            }
            // Example: with times 10.0 and 10.5, now 9.5 and a flight of 0.8, the landing at 10.3
            // lies between them and gives the window 10.2–10.3, which passes.
            range = new Vector2(minTime + minTimeBetweenLandings, maxTime - minTimeBetweenLandings);

            
            if (range.x <= range.y)
            {
                break;
            }
        }
        while (retries++ < 10);

        
        
      
        

        // The loop makes at most 11 passes, and retries reaches 11 only when none found a window;
        // the throw is then skipped and retried after the usual wait, untagged.
        if (retries > 10)
        {
            pup.WaitToDo(Throw, (int)(UnityEngine.Random.Range(minMaxThrowTime.x, minMaxThrowTime.y) * 60));
            return;
        }
        // Moves the landing into the window and shifts the flight time by the same amount; for
        // example, a landing at 10.1 with window 10.2–10.3 becomes 10.2 and the flight grows by
        // 0.1.
        if (landingTime < range.x)
        {
            float gapToAdd = range.x - landingTime;
            landingTime = range.x;
            flightTime += gapToAdd;
        }
        else if (landingTime > range.y)
        {
            float gapToAdd = range.y - landingTime;
            landingTime = range.y;
            flightTime += gapToAdd;
        }
        


        wizAnim.Play("throw");
        // The projectile spawns 6 frames after the throw animation starts, but its flight is timed
        // from the original flightTime.
        pup.WaitToDo(() =>
        {
            Puppet.instantiate("enemies/KirbyBomb", transform.position + new Vector3(50, 50, -1f)).GetComponent<KirbyToCatch>().GetThrownToArriveIn(flightTime);
        }, 6);

        // Records the adjusted landing time; the sort keeps index 0 the earliest for OnCaught.
        times.Add(landingTime);
        times.Sort((x, y) => x.CompareTo(y));
        if (!initial)
        {
            // The chain continues under the "throw" tag so OnMissed can cancel it.
            pup.WaitToDo(Throw, (int)(UnityEngine.Random.Range(minMaxThrowTime.x, minMaxThrowTime.y) * 60), "throw");
        }
        initial = false;
        

    }

    void SpawnChest()
    {
        rideRenderer.enabled = true;
        wizAnim.Play("idle");
	}

    void ClearFlappy()
    {
        cancelAllListener();
    }
    /// <summary>
    /// Cancels the named tweens and waits and the ClearFlappyGame listener; OnPool also uses it.
    /// </summary>
    void cancelAllListener()
    {
        pup.CancelTween("newPos");
        pup.CancelTween("newShake");
        pup.CancelTween("gotoPosition");

        pup.CancelWaitToDo("SetShakeCont");
		
        pup.CancelWaitToDo("movingForward");
        pup.CancelWaitToDo("FindingNewYSoon");

        pup.CancelListen("ClearFlappyGame", ClearFlappy);
    }
    void OnPool()
    {
        cancelAllListener();
        transform.rotation = new Quaternion();
    }
    public override void update()
    {
        base.update();

        // Both branches advance x by generalSpeed per 60 fps frame, doubling at 30 fps; once dead,
        // vX 20 is added as well.
        if (!isDead)
        {
            x += GameHelper.instance.generalSpeed * Time.smoothDeltaTime / 0.016666f * time.timeScale;
            vX = 0;
        }
        else
        {
            x += GameHelper.instance.generalSpeed * Time.smoothDeltaTime / 0.016666f * time.timeScale;
            vX = 20;
        }
    }
}
