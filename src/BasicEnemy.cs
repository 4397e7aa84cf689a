/// <summary>
/// A gummy enemy: smashed by the hero it dies, and a dead one goes back to the pool.
/// </summary>
public class BasicEnemy : BasicSimpleEntity {
	public bool doesntGiveMoney;
	public bool isDead;

	public virtual void getSmashed() {
		die();
	}

	public virtual void die() {
		isDead = true;
		pup.Pool();
	}
}
