using UnityEngine;

public class BasicSimpleEntity : Base {
	public float y { get; set; }
	public float vX;
	public float vY;
	public FakeCollider col;
	public Renderer rend;
	public tk2dSpriteAnimator anim;
	public string colIdentity;
	protected virtual void Awake() { }
	public virtual void OnInstantiate() { }
	public virtual void update() { }
	public void playAnim(string name, bool unknownFlag) { }
}
