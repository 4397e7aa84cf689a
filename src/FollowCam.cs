/*
 * On each LateUpdate, copies the camera's x and y onto this object and keeps its own z.
 */
using UnityEngine;


public class FollowCam : MonoBehaviour {
	Transform toFol;

	void Start(){
		toFol = GameHelper.instance.camera.transform;
	}

	void LateUpdate(){
		Vector3 pos = transform.position;
		pos.x = toFol.position.x;
		pos.y = toFol.position.y;
		transform.position = pos;
	}
}
