/*
 * Drives one thrown projectile: GetThrownToArriveIn sends it in an arc to the main character's
 * splash point at the shared yToAim height and sets three timers around the landing frame. Six
 * frames before landing it registers as catchable with MainCharStateKirby; at landing it can be
 * eaten; six frames after, it counts as missed unless it was eaten or is falling. Caught, miss and
 * finish events, sent to every projectile, extend its miss timer, destroy it or drop it.
 */
using UnityEngine;
using DG.Tweening;

public class KirbyToCatch : BasicSimpleEntity
{

    float vR; // vitesse rotation

    bool canBeEatenYet;
    bool eaten;
    bool canBeCaught;
    bool falling;
    Vector2 lastPos;
    Vector2 speed;

    /// <summary>
    /// Shared landing height for every projectile; the thrower resets it to 0 when it spawns.
    /// </summary>
    public static float yToAim;

    public override void update()
    {
        base.update();
        transform.Rotate(new Vector3(0,0,vR));
	}

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        // Integer spin of 5 to 9 per update, in a random direction.
        vR = Random.Range(5,10);
        if (Random.value > 0.5f)
        {
            vR *= -1;
        }

        colIdentity = "kirbyToCatch";

        pup.Listen("KirbyToCatchCaught", StayLonger);
        pup.Listen("MissedOneTomate", OnMissed);
        pup.Listen("FinishKIrbyThrower", OnMissed);

        eaten = false;
        canBeCaught = false;
        falling = false;

        spr.SetSprite("en_sp_cookinator_tomato");
	}

    void OnMissed()
    {
        // A landed projectile is removed; one still in flight switches to GravityUpdate.
        pup.CancelWaitToDo("miss");
        if (canBeEatenYet)
        {
            GetDestroyed();
        }
        else
        {
            falling = true;
            lastPos = transform.position;
            pup.SetUpdate(GravityUpdate, "update");
        }
    }

    void GravityUpdate()
    {
        // Until the landing frame, the arc tween keeps moving it and this only samples its
        // velocity per update. After that it keeps the sampled velocity, with y losing 1 and then
        // 1% each update, and it is pooled once x passes -100.
        if (canBeEatenYet)
        {
            transform.position += (Vector3)speed;
            speed.y--;
            speed.y *= 0.99f;

            if (transform.position.x < -100)
            {
                pup.Pool();
            }
        }
        else
        {
            speed = transform.position - (Vector3)lastPos;
            lastPos = transform.position;
        }
    }

	void StayLonger()
	{

        // Each catch elsewhere delays this projectile's pending miss by 8, capped at 12, but only
        // while it is catchable and not yet eaten.
        if (!canBeCaught || eaten)
        {
            return;
        }

        if (pup == null)
        {
            Destroy(gameObject);
        }
        Delay d = pup.GetWaitToDo("miss");
        if (d == null)
        {
            return;
        }
		float t = d.time;
        
		t += 8;
		t = Mathf.Min(t, 12);
		d.time = t;

	}

	 public void dieForNothing(){
		Puppet.instantiate("MainCharEffects/ExplosionSmall",transform.position + new Vector3(0,0,-30)).GetComponent<Explosion>().init2();
		GetDestroyed();
	}


    public void GetDestroyed()
    {
        pup.Pool();
    }

    internal void GetThrownToArriveIn(float timeThrow)
    {
        Vector3 eatPos = MainChar.instance.tomatoSplash.transform.position + new Vector3(0, 0, -1);
		
		

        eatPos.y = yToAim;
          // The peak above the midpoint grows with flight time: start y 400, aim 0 and 0.8 s give
          // 200 + 20 + 176 = 396. It rises over the first half with OutQuad and falls over the
          // second half with InQuad.
          float maxHeight = (transform.position.y + eatPos.y) / 2 + 20 + timeThrow * 220;
          float endDown = timeThrow *0.5f;

 
        pup.Tween("move", new []{
            transform.DOMoveX(eatPos.x, timeThrow).SetEase(Ease.Linear), 
            transform.DOMoveY(maxHeight, endDown).SetEase(Ease.OutQuad), 
            transform.DOMoveY(eatPos.y, endDown).SetEase(Ease.InQuad).SetDelay(endDown)
        });


        // At 60 frames per second, 0.8 s gives 48 frames, so it is catchable at 42, eatable at 48
        // and missed at 54.
        int flightFrames = (int)(timeThrow * 60);

        // you're spawned when you're supposed to go, also let them have a total of 12F to appear, the delay is caught thanks to the "canBeCaughtYet"
        // ( which is important because there's "eaten" that refers to animation, whereas you need to be catched to trigger eatColtrolWithTiming)
        pup.WaitToDo(BeginCanBeCaught, flightFrames - 6);

        
        // Set before the timers fire, so GetEaten waits until landing.
        canBeEatenYet = false;
        pup.WaitToDo(GetEatenIfAlreadyEaten, flightFrames);
        pup.WaitToDo(Missed, flightFrames + 6,"miss"); 

    }

	void GetEatenIfAlreadyEaten()
	{
        canBeEatenYet = true;
        // A catch that came before the landing frame is completed now.
        if (eaten)
        {
            GetEaten();
        }
    }

    void Missed()
    {
        if (eaten || falling)
        {
            // it's already been caught, you're falling, don't bother about a miss
            return;
        }

        // Outside MainCharStateKirby the projectile is only pooled.
        if (!(MainChar.instance.currentState is MainCharStateKirby))
        {
            pup.Pool();
			return;
        }

        ((MainCharStateKirby)MainChar.instance.currentState).MissedOne(this);

        pup.Pool();
    }


    void BeginCanBeCaught()
    {
        canBeCaught = true;

        // A falling projectile is not registered, although canBeCaught is still set.
        if (falling)
        {
            return;
        }



        if (!(MainChar.instance.currentState is MainCharStateKirby))
        {
            pup.Pool();
			return;
        }

        ((MainCharStateKirby)MainChar.instance.currentState).AddCanBeCaught(this);
        
        
    }

    public void GetEaten()
    {
        eaten = true;

        // For an early catch, eaten stays set and GetEatenIfAlreadyEaten finishes the catch at the
        // landing frame.
        if (!canBeEatenYet)
        {
            return;
        }



        if (!(MainChar.instance.currentState is MainCharStateKirby))
        {
            pup.Pool();
			return;
        }

        // now there's a little animation and then it's distroyed
        ((MainCharStateKirby)MainChar.instance.currentState).EatForReal(this);
        
        // Cancels the miss timer so it does not report a projectile that was eaten.
        pup.CancelWaitToDo("miss");
        GetDestroyed();
    }
}
