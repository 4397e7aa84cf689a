using UnityEngine;

/// <summary>
/// A moving thing of the level: once spawned, its puppet runs update each frame, which moves it by
/// vX, vY on its clock while the world scrolls past at the run's speed. col is its hit zone for the
/// hero, colIdentity says what it is.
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

	public virtual void update() {
		x += (vX - GameHelper.instance.generalSpeed * Time.deltaTime * 60f) * time.timeScale;
		y += vY * time.timeScale;
	}

	// Without restart, a clip already playing goes on.
	public void playAnim(string name, bool restart) {
		if (restart || anim.CurrentClipName != name) anim.Play(name);
	}
}
