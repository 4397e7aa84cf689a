/*
 * Drives one spilled key: SetupSpill launches it, and update flies it under strong gravity until
 * it reaches the floor at y -560, where BounceBack throws it back up under lighter gravity. If it
 * passes x -600 while coming back, it reports manboyFailure. GetDestroyed instead pulls it in
 * along a shrinking distance onto a numbered anchor of the ManboyLog totem, where
 * CollectedFeedbackEnd parents it, locks its sprite and reports progress. Once attached, it is
 * pooled only on doorExplosion.
 */
using UnityEngine;
using DG.Tweening;

public class ManboySpilledItem : BasicSimpleEntity
{

    float vR; // vitesse rotation

    bool comingBack;
    /// <summary>
    /// Spill index that picks the anchor and the launch speeds; extras past the first five get -1.
    /// </summary>
    int myOrder;
    Transform toFollow;
    /// <summary>
    /// Distance kept from the anchor, tweened to 0 during collection.
    /// </summary>
    float distanceFromPos;

    protected override void Awake()
    {
        base.Awake();
    }
	public override void OnInstantiate(){
		base.OnInstantiate();

		

        pup.SetUpdate(update, "mainUpdate");
        transform.localScale = new Vector3(1,1,1);
        GetComponent<tk2dSprite>().SetSprite("en_sp_burglar_key");
    }


    
    
	public override void update()
    {
		base.update();
        if (comingBack)
        {

            // Coming back: a falling key has its vertical speed damped by up to 1% per frame plus
            // gravity 0.1; a rising key uses gravity 0.2. Both are far weaker than the 2.2 of the
            // first flight.
            if (vY < 0)
            {
                vY *= Mathf.Lerp(1, 0.99f, time.timeScale);
                vY -= 0.1f * time.timeScale;


            }
            else
            {
                vY -= 0.2f * time.timeScale;
                
            }
            transform.Rotate(new Vector3(0, 0, vR * time.timeScale));
            if (x < -600)
            {
                // you failed your mission, like your master
                GameMaster.caller.Call("manboyFailure");
                pup.Pool();
            }
            
            
            vX -= 0.25f * time.timeScale;
		}
		else {
            vX -= 0.25f * time.timeScale;
			vY -= 2.2f * time.timeScale;
            transform.Rotate(new Vector3(0, 0, vR * time.timeScale));

            if (y <= -560)
            {
                BounceBack();
            }
		}
        // While a door exists, every key drifts 6 further left per frame, not scaled by timeScale.
        if (Door.inst != null)
        {
            vX -= 6;
        }
    

    }

    void BounceBack()
    {
		
		vR = Random.Range(-0.4f,-2f);
		// Later orders come back faster: order 0 gets vX -4 and order 4 gets 4. vY gains 0.00084
		// per unit of x, for example 0.84 at x 1000.
		vX = - 4 + myOrder * 2;
        vY = Random.Range(12f, 17f) + (x-0) * 0.00084f;

        
        comingBack = true;
        

        AudioObject coinSound = AudioController.Play("BB3_SFX_Coins_Total_Pop_Up_Sound");
        if (coinSound != null)
        {
            coinSound.pitch = UnityEngine.Random.Range(0.8f, 0.9f);
        }
    }

    public void dieForNothing()
    {
        Puppet.instantiate("MainCharEffects/ExplosionSmall", transform.position + new Vector3(0, 0, -30)).GetComponent<Explosion>().init2();
        GetDestroyed();
    }


    public void GetDestroyed()
    {
        AudioObject coinSound = AudioController.Play("BB3_SFX_Coins_Total_Pop_Up_Sound");

		toFollow = ManboyLog.instance.myTotem.transform.Find("anchor" + myOrder);
        Puppet.instantiate("MainCharEffects/SplurtKeySafe", transform.position);
		// Planar distance to the anchor, the starting value of the collection tween.
		distanceFromPos = ((Vector2)(transform.position - toFollow.position)).magnitude;

		transform.position = transform.position;

		// InBack first pushes the distance slightly past its start, then closes it to 0 in 0.4 s.
		// Each update repositions the key through UpdatePosWhenCollection, and completion attaches
		// it.
		pup.Tween("bringNearer", new []{
			DOTween.To(()=>distanceFromPos,x=>distanceFromPos=x,0,0.4f ).SetEase(Ease.InBack)
			.OnComplete(CollectedFeedbackEnd)
            .OnUpdate(UpdatePosWhenCollection),
        });
		
        col.enabled = false;
		
        vR = 8.4f;
        // Starts enlarged to 1.25 and eases down to 0.75 while flying in.
        transform.localScale = new Vector3(1.25f, 1.25f, 1);
		pup.Tween("pop", new []{transform.DOScale(0.75f, 0.4f).SetEase(Ease.OutQuad)});
		vX = Random.Range(10,30);
         transform.Translate(new Vector3(0, 0, -3));

    }

    void UpdatePosWhenCollection()
    {
		Vector2 direction = toFollow.position - transform.position;
		// Beyond 500 units the path is offset 20 to the right and the key spins, its spin decaying
		// 2% per update. Within 500 its z angle halves each update, for example 40, 20, 10,
		// turning the short way through DeltaAngle.
		bool isFar = direction.magnitude > 500;

		if (isFar)
		{
			direction += new Vector2(20,0);
		}
        Vector3 newPos = toFollow.position - (Vector3)direction.normalized * distanceFromPos;

		// it's too far away, so it needs to go around
		if (isFar)
		{
			// circle around
			newPos += new Vector3(20, 0,0);
            transform.Rotate(new Vector3(0,0, vR));
            vR *= 0.98f;
		}
		// bring to straight
		else
		{
			Vector3 angle = transform.rotation.eulerAngles;
			angle.z = Mathf.DeltaAngle(0f, angle.z) * 0.5f;
			transform.rotation = Quaternion.Euler(angle);
		}
        newPos.z = transform.position.z;
        transform.position = newPos;
        
    }
	void CollectedFeedbackEnd()
	{
		transform.parent = toFollow;
        transform.localScale = new Vector3(.5f, 0.5f, .5f);
		transform.localPosition = new Vector3(0,0,-0.1f);
		transform.localRotation = new Quaternion();
        GetComponent<tk2dSprite>().SetSprite("en_sp_burglar_keyLocked");

        AudioController.Play("__BB3_SFX_Chest_Closing");

        // Clears pending work first, so the listener added on the next line stays in place.
        pup.CancelEverything();
		
		pup.Listen("doorExplosion", OnDoorExplosion);

        ManboyLog.instance.myTotem.AddProgress(myOrder);
        
	}

	void OnDoorExplosion()
	{
		pup.Pool();
	}

    // after spawned
    internal void SetupSpill(int order)
    {
		myOrder = order;
		// The first five spread out in a fan: order 2 gets vY 24–25 and vX 31–32.
		if (order < 5) {
			vY = Random.Range(8,10) + order * 8 ;
			vX = Random.Range(11,13) + order * 10;
		}
		// extras
		else {
			vY = Random.Range(25, 35);
			vX = Random.Range(25, 35) - vY * 0.1f;
			myOrder = -1;
		}
		
		vR = Random.Range(3,6);

        comingBack = false;
        col.enabled = false;
        // pas de colision au debut, entre autres a cause de l'antichat !
        pup.WaitToDo(() =>
        {
            col.enabled = true;
        }, 8);
    }
}
