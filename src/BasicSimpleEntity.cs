using UnityEngine;

/// <summary>
/// A moving thing of the level: once spawned, its puppet runs update each frame, which moves it by
/// vX, vY on its clock while the world scrolls past at the run's speed (not in the bandit). col is its
/// hit zone for the hero, colIdentity says what it is.
/// </summary>
public class BasicSimpleEntity : Base {
	public float y {
		get { return transform.position.y; }
		set {
			Vector3 p = transform.position;
			p.y = value;
			transform.position = p;
		}
	}
	public float vX;
	public float vY;
	public FakeCollider col;
	public Renderer rend;
	public tk2dSpriteAnimator anim;
	public string colIdentity;

	protected virtual void Awake() {
		col = GetComponent<FakeCollider>();
		rend = GetComponent<Renderer>();
		anim = GetComponent<tk2dSpriteAnimator>();
	}

	public virtual void OnInstantiate() {
		pup.SetUpdate(update, "mainUpdate");
	}

	// In the bandit the hero rides his log in place: the world's scroll stops for the minigame's things,
	// which move on their own (the log stays under him while he rides it).
	public virtual void update() {
		float scroll = MainChar.instance.currentState is MainCharStateManboy ? 0f : GameHelper.instance.generalSpeed * Time.deltaTime * 60f;
		x += (vX - scroll) * time.timeScale;
		y += vY * time.timeScale;
	}

	// Without restart, a clip already playing goes on.
	public void playAnim(string name, bool restart) {
		if (restart || anim.CurrentClipName != name) anim.Play(name);
	}
}
