/*
 * Follows a target transform and counts delivered keys. update pins it to toFollow with a small z
 * offset, and AddProgress calls OnSucceed on MainCharStateManboy from the third success on.
 * OnCollection squashes the target, and a busy flag blocks repeats for 10 frames. Pooling it also
 * pools each ManboySpilledItem below it.
 */
using UnityEngine;
using DG.Tweening;

public class ManboyTotemProgress : BasicSimpleEntity
{

    public Transform toFollow;
    Vector3 offset = new Vector3(0, 0, -0.1f);

    int successes;

    public bool busy;

	public override void OnInstantiate()
	{
		base.OnInstantiate();
        busy = false;
        successes = 0;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    void noiseInRotation()
    {
		Vector3 angle = transform.rotation.eulerAngles;
		angle.z += Random.Range(-0.3f, 0.3f);
		transform.rotation = Quaternion.Euler(angle);
    }

    public void Follow(Transform t)
    {
        this.toFollow = t; 
    }

    public override void update()
    {
        transform.position = toFollow.position + offset;
    }

    public void AddProgress(int id)
    {
        // Counted even when the state check fails; every call from the third on tries OnSucceed
        // again.
        if (++successes >= 3 &&  MainChar.instance.currentState is MainCharStateManboy)
        {
            ((MainCharStateManboy)MainChar.instance.currentState).OnSucceed();
		}
    }

    public void SetProgress(int step)
    {
    }

    internal void OnCollection()
    {
        if (busy)
        {
            return;
        }
        busy = true;

        pup.WaitToDo(BusyFalse, 10, "busyFalse");
        //feedback ---------
        toFollow.transform.localScale = new Vector3(1.2f, 0.8f, 1);

        pup.Tween("scale", new[] { toFollow.transform.DOScale(1.0f, 1).SetEase(Ease.OutElastic) });

    }

    void BusyFalse()
    {
        busy = false;
    }

    void OnPool()
    {
        ManboySpilledItem[] items = GetComponentsInChildren<ManboySpilledItem>();
        // Walks the array backwards while pooling each item.
        for (int i = items.Length; i-- > 0; )
        {
            items[i].GetComponent<Puppet>().Pool();
        }
    }
}
