public class BasicEnemy : BasicSimpleEntity {
	public bool doesntGiveMoney;
	public bool isDead;
	public virtual void getSmashed() { }
	public virtual void die() { }
}
