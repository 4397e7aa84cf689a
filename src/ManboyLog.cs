/*
 * Drives a bouncing enemy whose detached "safe" object rides above it with its own lagging
 * vertical speed, carrying a totem progress marker. The object leaves play through a timed
 * retreat, a totem burst that pays out money and explodes, or a door hit. Each frame the body
 * falls under gravity and relaunches at the ground line. The safe then follows its x, coasts on
 * its own velocity and is kicked upward when the body rises under it.
 */
using DG.Tweening;
using UnityEngine;

public class ManboyLog : BasicSimpleEntity {
    float groundLevel;
    public float topHeight;
    public float currentRotation;
    public float vR;
    public ManboyTotemProgress myTotem;
    private bool retreating;
    public static ManboyLog instance;
    private int totalFrames = 100;
    private int numImportantBonuses = 3;
    private int numNonImportantBonuses = 24;
    GameObject safe;
    float vY2;
    public float minYForSafe = 90;


    protected override void Awake() {
        base.Awake();
        groundLevel = -590f;
        // The safe is a child in the prefab; OnInstantiate detaches it and OnPool reattaches it,
        // so it returns with the pooled object.
        safe = transform.Find("safe").gameObject;
    }
    public override void OnInstantiate() {
        base.OnInstantiate();
        anim.Play("closed");
        instance = this;
        pup.SetUpdate(update, "mainUpdate");
        // Both counts grow with hotPepper: for example hotPepper 2 gives totalFrames 120 and
        // numNonImportantBonuses 24.
        totalFrames = 100 + ((int)SaveObject.Get<Progress>().hotPepper * 10);
        numNonImportantBonuses = 20 + ((int)SaveObject.Get<Progress>().hotPepper * 2);


        myTotem = Puppet.instantiate("enemies/ManboyTotemProgress", transform.position).GetComponent<ManboyTotemProgress>();
        myTotem.Follow(safe.transform);
        myTotem.SetProgress(0);

        retreating = false;
        vX = 0;

        // Moving the safe to the body's parent stops it inheriting the body's motion, so its y can
        // follow its own velocity.
        safe.transform.parent = transform.parent;
        safe.transform.localScale = new Vector3(1, 1, 1);
    }

    public override void update() {
        base.update();

        // The vY check keeps a jump that starts below the ground line from being cancelled before
        // it rises.
        if (y <= groundLevel && vY <= 0.0f) {
            vY = 0;
            y = groundLevel;
            jump();
        }
        else {
            vY -= 2.0f * time.timeScale;
        }

        if (retreating) {
            // Retreat speed builds by 3 each frame, not scaled by timeScale, until the body passes
            // x -600 and is pooled.
            vX -= 3;
            if (x < -600) {
                pup.Pool();
            }
        }


        Vector3 pos = safe.transform.position;
        pos.x = transform.position.x - 3;
        pos.y += vY2;
        vY2 -= 1f * time.timeScale;
        // The safe never sinks below minYForSafe (90) above the body, so it rests there once its
        // own velocity runs out.
        pos.y = Mathf.Max(transform.position.y + minYForSafe, pos.y);
        topHeight = pos.y + 170;

        // While resting on that floor, a faster-rising body passes its speed to the safe, throwing
        // it upward.
        if(pos.y <= transform.position.y + minYForSafe && vY > vY2) {
            vY2 = vY;
        }

        safe.transform.position = pos;
    }


    void jump() {
        // The int overload of Random.Range excludes the upper bound, so jump speeds run from 4 to
        // 11.
        vY = Mathf.Max(0, UnityEngine.Random.Range(4, 12));
    }


    internal void SetupBegin(float vr) {
        pup.Tween("moveX", transform.DOMoveX(MainChar.instance.transform.position.x, 0.5f));
    }


    public void TimeUp() {
        retreating = true;
    }

    internal void Finish() {
        pup.Pool();
    }

    private void OnPool() {
        safe.transform.parent = transform;
        myTotem.GetComponent<Puppet>().Pool();
    }

    internal void OnTotemAdded(int successes) {
        myTotem.SetProgress(successes);
        // Success is reached only at exactly three totems, after a 30-step wait scheduled through
        // pup.
        if (successes == 3) {
            pup.WaitToDo(OnSuccess, 30, "waitForSuccess");
        }
    }

    private void OnSuccess() {
    }

    internal void TotemBurst(float amountReceived) {
        Puppet.instantiate("MainCharEffects/ManboyTotemLikeCashbag", transform.position).GetComponent<CashBag>().money = amountReceived;

        GameHelper.instance.spawnParticles(transform, "enemies/02_particles/BurglarBrouettePart", 0, 0, 12, 12, false);
        Explode();
    }

    void Explode() {
        AudioController.Play("BB3_SFX_Bomb_Squash");
        Puppet.instantiate("MainCharEffects/ExplosionMid", transform.position).GetComponent<Explosion>().init2(1);
        pup.Pool();       
    }

    private void OnDestroy() {
        Destroy(safe);
    }

    internal void OnDoor() {
        Puppet.instantiate("MainCharEffects/ExplosionMid", transform.position).GetComponent<Explosion>().init2(1);
        pup.Pool();
    }
}
