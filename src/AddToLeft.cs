/*
 * Each frame places this object offset units left of its parent renderer's bounds, or right of
 * them when toRightInstead is set, keeping its y and z.
 */
using UnityEngine;

public class AddToLeft : MonoBehaviour {
	private Renderer toFollow;
	public bool toRightInstead;
	public float offset = 50;
	void Awake () {
		toFollow = transform.parent.GetComponent<Renderer>();
	}
	
	void Update () {
	if(toRightInstead == false){
		Vector3 pos = transform.position;
		pos.x = toFollow.bounds.min.x - offset;
		transform.position = pos;
	} else {
		Vector3 pos = transform.position;
		pos.x = toFollow.bounds.max.x + offset;
		transform.position = pos;
	}
	}
}
