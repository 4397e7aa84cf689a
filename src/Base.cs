using UnityEngine;

/// <summary>
/// A thing of the level that the pool spawns: its puppet, sprite and transform, its own clock, and its
/// x in the world.
/// </summary>
public class Base : MonoBehaviour {
	public Puppet pup { get { return GetComponent<Puppet>(); } }
	public tk2dSprite spr { get { return GetComponent<tk2dSprite>(); } }
	public Transform trans { get { return transform; } }
	public LocalTime time = new LocalTime();

	public float x {
		get { return transform.position.x; }
		set {
			Vector3 p = transform.position;
			p.x = value;
			transform.position = p;
		}
	}
}
