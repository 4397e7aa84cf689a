/*
 * Each frame the object turns rotateSpeed degrees about z, and under a GAFTransform parent the
 * sprite takes that parent's local color.
 */
using UnityEngine;
using GAFInternal.Core;


public class Rotate : MonoBehaviour
{
	public float rotateSpeed = 2f;
	
	GAFTransform mygaf;
	tk2dSprite spr;
	
	void Start() {
		mygaf = GetComponentInParent<GAFTransform>();
		spr = GetComponent<tk2dSprite>();
	}
 
	void Update () {
		transform.Rotate(new Vector3(0f,0f,rotateSpeed));
		if(mygaf != null) {
			Color c = mygaf.localColorData.Key;

			spr.color = c;
		}
	}
}
