using UnityEngine;

public class Base : MonoBehaviour {
	public Puppet pup;
	public tk2dSprite spr;
	public Transform trans;
	public LocalTime time;
	public float x { get; set; }
}
