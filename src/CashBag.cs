using UnityEngine;

public class CashBag : Base {
	public float money;
	protected Vector3 posToGo;
	protected virtual void OnInstantiate() { }
	protected virtual void PopMe() { }
	protected virtual void PopMe2() { }
	public virtual void Go() { }
	protected bool onBagThere() { return default(bool); }
}
