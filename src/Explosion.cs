using UnityEngine;

/// <summary>
/// A blast effect taken from the pool: init2 starts it (the bigger ones, given 1, shake the screen) and
/// it goes back to the pool after its frames.
/// </summary>
public class Explosion : MonoBehaviour {
	public int frames = 30;

	public void init2(int shake = 0) {
		Puppet pup = GetComponent<Puppet>();
		if (shake == 1) GameHelper.instance.shaker.Shock(0.3f, new Vector2(30f, 30f), 10);
		pup.WaitToDo(pup.Pool, frames);
	}
}
