/*
 * Holds the left edge of all child renderers at the object's original local x by shifting the
 * object by the left bound's offset. This happens only while rotation is unchanged since the last
 * frame and the bounds have moved.
 */
using UnityEngine;
public class LeftenMe : MonoBehaviour {
	Renderer[] allRenderers;
	float originalX;
	void Awake(){
		allRenderers=GetComponentsInChildren<Renderer>();
		originalX=transform.localPosition.x;
	}
	Vector2 lbds;
	Quaternion lRot;
	void LateUpdate () {
		Quaternion rot=transform.rotation;
		if(lRot==rot){
			Vector2 bounds=GetBounds();
			// The squared-change threshold of 3 ignores tiny bound changes.
			if((bounds-lbds).sqrMagnitude>3){
				lbds=bounds;
				Vector3 pos=transform.localPosition;
				pos.x=originalX;
				pos.x-=bounds.x;
				transform.localPosition=pos;
			}
		}
		lRot=rot;
	}
	Vector2 GetBounds(){
		try{
			float min=10000,max=-10000;
			int i=allRenderers.Length;
			while(i-->0){
				min=Mathf.Min(allRenderers[i].bounds.min.x,min);
				max=Mathf.Max(allRenderers[i].bounds.max.x,max);
			}
			return new Vector2(min-transform.position.x,max-transform.position.x);
		}catch{
			allRenderers=GetComponentsInChildren<Renderer>();
			return GetBounds();
		}
	}
}
