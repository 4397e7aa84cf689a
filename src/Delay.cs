using System;

/// <summary>
/// A pending action of a puppet: it runs when its frames left (time) reach zero.
/// </summary>
public class Delay {
	public float time;
	public Action action;
	public string id;
	public UpdatePhase phase;
	public Puppet owner;

	public void ExecuteNow() {
		owner.Remove(this);
		action();
	}
}
